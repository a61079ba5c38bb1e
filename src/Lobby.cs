/*
 * Runs a two-player lobby and its match bookkeeping: Awake binds slot widgets, Init resets the
 * slots and puts the local player in slot 0, and the menu starts a Game Center quick match, invite
 * or inbox accept. Joined players fill slots through SetUserInfo. Update polls every half second,
 * sending player info and starting play once both slots are joined and ready. During play,
 * positions and scores arrive through SetUserPos, and a silent peer or a leaving user forces the
 * result phase. CalResult ranks the two slots by distance, then infections, then coins.
 */
using UnityEngine;


public class Lobby : MonoBehaviour {

	// 2014.11.20 multi - per 2

	const int startGameUserCnt = 2;

	/// <summary>
	/// Per-slot record; slot 0 holds the local player and slot 1 the remote one, and the id "null"
	/// marks an empty slot.
	/// </summary>
	private class UserInfo {
		public UISprite birdSprite;
		public UILabel userName;

		public string id;
		public BirdGroup birdGroup;
		public int cureBird;
		public int infectBird;
		public UserState uState;
		public GameObject obj;
		public BirdMultiPlayer birdMulti;
		public int cureNum;
		public int infectNum;
		public int moveDistacne;
		public int coin;
		public bool isResult;

		public bool isReady;
	}

	public enum LobbyState {
		Nothing = 0,
		Ready = 1,
		Play = 2,
		End = 3,
	}

	public enum MultiKind {
		Nothing = 0,
		QuickMatch = 1,
		Invite = 2,
		Invitation = 3,
	}

	public enum UserState {
		Nothing = 0,
		Join = 1,
		Ready = 2,
		Play = 3,
		End = 4,
	}

	/// <summary>
	/// Fixed at two slots; CalResult and LeaveOtherInPlay read slots 0 and 1 directly.
	/// </summary>
	private UserInfo[] userInfo = new UserInfo[startGameUserCnt];
	private UISprite quickmatchBlockSprite;
	private UISprite inviteBlockSprite;
	private UISprite invitationBlockSprite;

	private UILabel quickmatchLabel;
	private UILabel inviteLabel;
	private UILabel invitationLabel;

	private UISprite progressSprite;
	private UISprite unknownSprite;

	private UISprite alertSprite;

	private GameObject multiObj;

	/// <summary>
	/// Latches once a start has been scheduled so CheckGoStartGame cannot invoke it twice; only
	/// Init clears it.
	/// </summary>
	private bool isMultiStart;

	/// <summary>
	/// Accumulates frame time so the network work in Update runs at most once per half second.
	/// </summary>
	private float checkTime;

	[HideInInspector]
	public MultiKind selectMultiKind;

	private LobbyState lobbyState;

	private float tempRatate;

	/// <summary>
	/// Counts half-second ticks spent in Play; Init zeroes it and Update forces the result phase
	/// when it reaches 7.
	/// </summary>
	public int receiveCheckTime;


	/// <summary>
	/// Widgets are resolved by hierarchy path, so a renamed child makes Awake throw. The progress
	/// and unknown sprites are taken from User1 only, the remote slot.
	/// </summary>
	void Awake ()
	{
		multiObj = GameObject.Find("UI Root/Root/Multi").gameObject;

		for(int i = 0; i < userInfo.Length; i++) {
			GameObject user = transform.FindChild("Other/User/User" + i).gameObject;

			userInfo[i] = new UserInfo();

			userInfo[i].birdSprite = user.transform.FindChild("Explain/Sprite (bird)").GetComponent<UISprite>();
			userInfo[i].userName = user.transform.FindChild("Explain/Label (id)").GetComponent<UILabel>();
		}

		quickmatchBlockSprite = transform.FindChild("Other/Button (menu)/Sprite (quick)/Sprite (block)").GetComponent<UISprite>();
		inviteBlockSprite = transform.FindChild("Other/Button (menu)/Sprite (invite)/Sprite (block)").GetComponent<UISprite>();
		invitationBlockSprite = transform.FindChild("Other/Button (menu)/Sprite (invitation)/Sprite (block)").GetComponent<UISprite>();

		quickmatchLabel = transform.FindChild("Other/Button (menu)/Sprite (quick)/Label").GetComponent<UILabel>();
		inviteLabel = transform.FindChild("Other/Button (menu)/Sprite (invite)/Label").GetComponent<UILabel>();
		invitationLabel = transform.FindChild("Other/Button (menu)/Sprite (invitation)/Label").GetComponent<UILabel>();

		progressSprite = transform.FindChild("Other/User/User1/Explain/Sprite (progress)").GetComponent<UISprite>();
		unknownSprite = transform.FindChild("Other/User/User1/Explain/Sprite (unknown)").GetComponent<UISprite>();

		alertSprite = transform.FindChild("Other/Button (menu)/Sprite (invitation)/Sprite (alert)").GetComponent<UISprite>();
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(GameManager.isJoinRoom){
			checkTime += Time.deltaTime;

			// With a 0.5 second period, Play ticks reach 7 after roughly 3.5 seconds, and the
			// processor's lobby then ends the match.
			if(checkTime >= 0.5f){
				checkTime = 0.0f;
				
				// In Ready, player info is re-sent on every tick, and the start check runs right
				// after it.
				if(lobbyState == LobbyState.Ready){
					GameCenterSingleton.Instance.SendMessage(NetworkProtocol.PlayerInfo);
					CheckGoStartGame();
				}else if(lobbyState == LobbyState.Play){
					receiveCheckTime++;

					if(receiveCheckTime >= 7){
						GameManager.gameProcessor.lobby.LeaveOtherInPlay();
					}
				}
			}
		}else{
			// Outside a room the waiting spinner turns 10 degrees per frame while it is shown.
			if(progressSprite.enabled){
				tempRatate -= 10.0f;
				if(tempRatate >= 360.0f){
					tempRatate -= 360.0f;
				}

				progressSprite.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, tempRatate);
			}
		}

	}

	/// <summary>
	/// Needs the widgets bound in Awake. It clears both slots, then registers the local player
	/// through SetUserInfo with -1, which lands in slot 0 because every slot was just set to
	/// Nothing.
	/// </summary>
	public void Init(bool isShowObj = false)
	{
		// 2014.11.22
		receiveCheckTime = 0;

		// 2014.11.20 multi - init
		for(int i = 0; i < userInfo.Length; i++) {
			userInfo[i].id = "null";
			userInfo[i].birdSprite.enabled = false;
			userInfo[i].userName.enabled = false;
			userInfo[i].uState = UserState.Nothing;
			userInfo[i].obj = null;
			userInfo[i].isResult = false;
			userInfo[i].isReady = false;
			// 2014.11.23
			userInfo[i].infectNum = 0;
			userInfo[i].moveDistacne = 0;
			userInfo[i].coin = 0;
		}

		// 2014.11.22
		progressSprite.enabled = false;
		unknownSprite.enabled = true;

		// A pending invite flag is consumed here and turned into the alert badge.
		if( GameManager.isInvited ){
			GameManager.isInvited = false;

			alertSprite.enabled = true;
		}else{
			alertSprite.enabled = false;
		}

		isMultiStart = false;

		// 2014.11.22
		lobbyState = LobbyState.Ready;

		quickmatchBlockSprite.enabled = false;
		inviteBlockSprite.enabled = false;
		invitationBlockSprite.enabled = false;

		// localization
		quickmatchLabel.text = GameUtil.GetTextValue("multi_quick");
		inviteLabel.text = GameUtil.GetTextValue("multi_invite");
		invitationLabel.text = GameUtil.GetTextValue("multi_invitation");

		// 2014.11.22
		SetUserInfo(-1, GameCenterSingleton.Instance.GetUserId(), (int)GameData.Instance.save.birdGroup, GameData.Instance.save.selectCureBird, GameData.Instance.save.selectInfectBird, Social.localUser.userName);


		// 2014.11.22
		if(isShowObj)
		{
		 	// 2014.11.22
			GameManager.gameProcessor.lobbyObj.SetActive(true);
		}

		checkTime = 0.0f;
	}

	/// <summary>
	/// Locks all three menu buttons by showing their block overlays and swaps the unknown
	/// placeholder for the spinner.
	/// </summary>
	public void WaitInvitePlay()
	{
		quickmatchBlockSprite.enabled = true;
		inviteBlockSprite.enabled = true;
		invitationBlockSprite.enabled = true;

		unknownSprite.enabled = false;
		progressSprite.enabled = true;
	}

	/// <summary>
	/// The quick-match block overlay doubles as a busy flag, so a second tap while matching returns
	/// at once.
	/// </summary>
	public void GoQuickMatch()
	{
		// 2014.11.24
		if(quickmatchBlockSprite.enabled){
			// can't touch
			return;
		}

		quickmatchBlockSprite.enabled = true;
		inviteBlockSprite.enabled = true;
		invitationBlockSprite.enabled = true;

		unknownSprite.enabled = false;
		progressSprite.enabled = true;

		selectMultiKind = MultiKind.QuickMatch;
		GameCenterSingleton.Instance.CreateQuickGame();
	}

	private void GoInviteFriend()
	{
		// The chosen mode is recorded before Game Center opens the invite screen.
		selectMultiKind = MultiKind.Invite;
		GameCenterSingleton.Instance.CreateWithInvitationScreen();
	}

	private void GoInvitation()
	{
		// 2014.11.22
		alertSprite.enabled = false;

		GameManager.isInvited = false;

		selectMultiKind = MultiKind.Invitation;
		GameCenterSingleton.Instance.AcceptFromInbox();
	}

	/// <summary>
	/// Sets the pending flag and badge; the next Init consumes the flag.
	/// </summary>
	public void CallInvitation()
	{
		GameManager.isInvited = true;

		alertSprite.enabled = true;
	}

	/// <summary>
	/// A non-negative ii picks the slot directly; a negative one takes the first empty slot, and if
	/// none is empty index stays 0 and slot 0 is overwritten. The slot is marked joined and ready
	/// at once, so IsAllJoin counts it immediately.
	/// </summary>
	public void SetUserInfo(int ii, string id, int bGroup, int cure, int infect, string name )
	{
		Debug.LogError("SetUserInfo ()");
		Debug.LogError( "ii = " + ii + ", id = " + id + ", bGorup = " + bGroup + ", cure = " + cure + ", infect = " + infect + ", name = " + name );

		// 2014.11.20 multi - 
		int index = 0;
		if( ii >= 0 ){
			index = ii;
		}else{
			for( int i = 0; i < userInfo.Length; i++ ) {
				if( userInfo[i].uState == UserState.Nothing ) {
					index = i;
					break;
				}
			}
		}

		userInfo[index].uState = UserState.Join;

		userInfo[index].id = id;
		userInfo[index].birdGroup = (BirdGroup)bGroup;
		userInfo[index].cureBird = cure;
		userInfo[index].infectBird = infect;

		userInfo[index].birdSprite.enabled = true;
		// cure indexes SetBirdInfo.cureSpriteName, so it must be a valid index into that array.
		userInfo[index].birdSprite.spriteName = SetBirdInfo.cureSpriteName[ userInfo[index].cureBird ];
		userInfo[index].birdSprite.MakePixelPerfect();

		userInfo[index].userName.enabled = true;
		userInfo[index].userName.text = name;

		// Only remote slots get an on-screen bird; an existing one is destroyed first so repeated
		// info for a slot never leaves a duplicate.
		if( index != 0 ){
			if( userInfo[index].obj != null ){
				DestroyImmediate( userInfo[index].obj );
			}
			userInfo[index].obj = CreateUserBird( index );
			userInfo[index].birdMulti = userInfo[index].obj.transform.FindChild("Bird/Sprite (bird)").GetComponent<BirdMultiPlayer>();
			userInfo[index].birdMulti.InitBirdInfo( false, BirdGroup.Cure, userInfo[index].cureBird );
		}

		// 2014.11.22
		userInfo[index].isReady = true;

		// 2014.11.22
		if( index != 0 ){
			// A remote arrival ends the waiting display by hiding both the spinner and the
			// placeholder.
			progressSprite.enabled = false;
			unknownSprite.enabled = false;
		}
	}

	/// <summary>
	/// Changes only slot 0's id and label text, leaving its state and ready flag as they are.
	/// </summary>
	public void SetMyInfo( string id, string name )
	{
		userInfo[0].id = id;
		userInfo[0].userName.text = name;
	}

	/// <summary>
	/// The local score comes from the live game data, the remote one from the last values stored by
	/// SetUserPos, and both are recorded as results through the processor's lobby.
	/// </summary>
	public void LeaveOtherInPlay()
	{
		// 2014.11.23
		GameManager.gameProcessor.lobby.SetUserResult( userInfo[0].id,  GameData.Instance.gamePlay.infectNum, GameData.Instance.gamePlay.moveDistance, GameData.Instance.gamePlay.coin);
		GameManager.gameProcessor.lobby.SetUserResult( userInfo[1].id, userInfo[1].infectNum, userInfo[1].moveDistacne, userInfo[1].coin);

		// An already reached Result state is not pushed back to PreResult_Multi.
		if(GameManager.gamePlayState != GamePlayState.Result){
			GameManager.gamePlayState = GamePlayState.PreResult_Multi;
		}

		// 2014.11.22
		lobbyState = LobbyState.End;
	}


	/// <summary>
	/// Clears the first slot whose id matches and unlocks the menu; a remote leave during Play goes
	/// straight to the result phase. An unknown id changes nothing.
	/// </summary>
	public void LeaveUser( string id )
	{
		for( int i = 0; i < userInfo.Length; i++ ) {
			if( userInfo[i].id == id ) {
				userInfo[i].id = "null";
				userInfo[i].birdSprite.enabled = false;
				userInfo[i].userName.enabled = false;
				unknownSprite.enabled = true;
				userInfo[i].uState = UserState.Nothing;

				userInfo[i].isReady = false;

				quickmatchBlockSprite.enabled = false;
				inviteBlockSprite.enabled = false;
				invitationBlockSprite.enabled = false;

				if( userInfo[i].obj != null ){
					DestroyImmediate( userInfo[i].obj );
				}

				// 2014.11.22
				if(i != 0 && lobbyState == LobbyState.Play){
					// no others
					LeaveOtherInPlay();
				}

				break;
			}
		}
	}

	public void LeaveUserAll()
	{
		// 2014.11.24
		for(int i = 1; i < userInfo.Length; i++){
			LeaveUser(userInfo[i].id);
		}
	}

	public bool IsJoinUser(string id)
	{
		for(int i = 0; i < userInfo.Length; i++){
			if(userInfo[i].id == id){
				// join
				return true;
			}
		}

		// not join
		return false;
	}

	public bool IsAllJoin()
	{
		int tempUserCnt = 0;
		for(int i = 0; i < userInfo.Length; i++){
			if(userInfo[i].uState == UserState.Join && userInfo[i].isReady){
				tempUserCnt++;
			}
		}

		// Needs both slots joined and ready.
		if(tempUserCnt >= startGameUserCnt){
			Debug.LogError("all join");
			return true;
		}else{
			Debug.LogError("not all join - userCnt = " + tempUserCnt);
		}

		return false;
	}

	/// <summary>
	/// Play is set at once, so Update stops sending player info. The game starts half a second
	/// later through Invoke by method name, so renaming PlayMultiPlayGame stops the start.
	/// </summary>
	public void CheckGoStartGame()
	{
		if(!isMultiStart){	// 2014.11.23
			if(IsAllJoin()){
				isMultiStart = true;

				// 2014.11.22
				lobbyState = LobbyState.Play;

				Invoke("PlayMultiPlayGame", 0.5f);
			}
		}
	}

	public void PlayMultiPlayGame()
	{
		Debug.LogError("PlayMultiPlayGame ()");

		GameManager.gameProcessor.GoStartGameMultiPlay();
	}

	/// <summary>
	/// True only when a slot has this id and its result has been stored.
	/// </summary>
	public bool IsResult( string id )
	{
		for( int i = 0; i < userInfo.Length; i++ ) {
			if( userInfo[i].id == id && userInfo[i].isResult ) {
				return true;
			}
		}

		// 2014.11.21
		return false;
	}

	/// <summary>
	/// Stores scores for the first matching id; an unknown id is ignored.
	/// </summary>
	public void SetUserResult( string id, int infectNum, int moveDistance, int coin )
	{
		for( int i = 0; i < userInfo.Length; i++ ) {
			if( userInfo[i].id == id ) {
				userInfo[i].infectNum = infectNum;
				userInfo[i].moveDistacne = moveDistance;
				userInfo[i].coin = coin;
				userInfo[i].isResult = true;
				break;
			}
		}
	}

	/// <summary>
	/// An empty slot, with id "null", counts as finished, so a departed player does not hold up the
	/// result. Once both slots count, CalResult runs as a side effect before true is returned.
	/// </summary>
	public bool IsGoResultMulti()
	{
		int tempUserCnt = 0;
		for( int i = 0; i < userInfo.Length; i++ ) {
			if(userInfo[i].isResult || userInfo[i].id == "null"){
				tempUserCnt++;
				
			}else{
				Debug.LogError("result check i = " + i);
				
			}
		}
		
		if(tempUserCnt >= startGameUserCnt){
			// 2014.11.24
			CalResult();
			
			return true;
		}
		
		return false;
	}

	public void ActiveObj( bool flag )
	{
		gameObject.SetActive( flag );
	}

	/// <summary>
	/// Applies to each joined slot with this id, forwarding position and meter to its bird and
	/// keeping the latest scores for CalResult and LeaveOtherInPlay.
	/// </summary>
	public void SetUserPos( string id, float x, float y, float z, int moveMeter, int infectNum, int moveDistance, int coin )
	{
		for( int i = 0; i < userInfo.Length; i++ ) {
			if( userInfo[i].uState == UserState.Join && userInfo[i].id == id ) {
				userInfo[i].birdMulti.ReceviePos( x, y, z, moveMeter );
				userInfo[i].infectNum = infectNum;

				userInfo[i].moveDistacne = moveDistance;
				userInfo[i].coin = coin;
			}
		}
	}

	/// <summary>
	/// Returns remote birds to their parent's origin; slot 0 has no bird object, so the loop starts
	/// at 1.
	/// </summary>
	public void SetUserPosInit()
	{
		for (int i = 1; i < userInfo.Length; i++) {
			if( userInfo[i].uState == UserState.Join ) {
				userInfo[i].obj.transform.localPosition = Vector3.zero;
			}
		}
	}


	/// <summary>
	/// Ranks the slots by distance, then infections, then coins, and reports a win flag for each
	/// slot to the UI.
	/// </summary>
	public void CalResult()
	{
		lobbyState = LobbyState.End;

		for( int i = 0; i < userInfo.Length; i++ ) {
			// 2014.11.20 - popup multi result
			bool isWinUser = false;

			if(i == 0){ // my
				if(userInfo[0].moveDistacne > userInfo[1].moveDistacne){
					isWinUser = true;
				}else if(userInfo[0].moveDistacne == userInfo[1].moveDistacne){
					if(userInfo[0].infectNum > userInfo[1].infectNum){
						isWinUser = true;
					}else if(userInfo[0].infectNum == userInfo[1].infectNum){
						// A full tie goes to the local player. With 300, 5 and 10 on both sides,
						// slot 0 wins through >= while slot 1's strict < fails, so the two
						// branches always report exactly one winner.
						if(userInfo[0].coin >= userInfo[1].coin){
							isWinUser = true;
						}
					}
				}
			}else{	// other
				if(userInfo[0].moveDistacne < userInfo[1].moveDistacne){	// 2014.12.02
					isWinUser = true;
				}else if(userInfo[0].moveDistacne == userInfo[1].moveDistacne){
					if(userInfo[0].infectNum < userInfo[1].infectNum){
						isWinUser = true;
					}else if(userInfo[0].infectNum == userInfo[1].infectNum){
						if(userInfo[0].coin < userInfo[1].coin){
							isWinUser = true;
						}
					}
				}
			}
			
			GameManager.gameProcessor.uiManager.SetResultMulti(i, userInfo[i].userName.text, isWinUser, userInfo[i].birdSprite.spriteName, userInfo[i].moveDistacne, userInfo[i].infectNum, userInfo[i].coin);
		}
	}



	/// <summary>
	/// Loads the MultiBird prefab from Resources, parents it under the Multi root at -2000 times
	/// gameScale on x, and names it after its slot.
	/// </summary>
	private GameObject CreateUserBird( int index )
	{
		string _filePath = "Prefab/";
		string _prefab = "MultiBird";
		GameObject tempObj = Instantiate( Resources.Load( _filePath + _prefab ) as GameObject ) as GameObject;
		tempObj.transform.parent = multiObj.transform;
		tempObj.transform.localPosition = new Vector3( -2000 * GameManager.gameScale, 0, 0 );
		tempObj.transform.localRotation = Quaternion.Euler( Vector3.zero );
		tempObj.transform.localScale = Vector3.one;
		tempObj.name = "User" + index.ToString();

		return tempObj;
	}
}
