/*
 * Drives a title screen. Awake and OnEnable run SetAwake, which caches child widgets once by
 * hierarchy path, and Start then sizes the left panel, the "Other" group and the "More" button to
 * the screen and works out the user info panel's two slide positions. ShowGameInfo fills the
 * panel's labels from GameData, shows or hides the bird group widgets and ends with
 * SetBirdGroupActive, which redraws the Cure/Infect selector and re-initialises the bird manager.
 * ShowGameInfo relies on the caches from SetAwake and on the positions from Start, so it has to
 * run after both.
 */
using UnityEngine;
using System.Collections;
using System;

public class Title : MonoBehaviour {
	
	//------------------------CACHE--------------
	UISprite birdGroupMarkSprite;	// 타이틀 문구 조류독감 or 멀티게임, 문구 주석.
	UISprite birdGroupBoxSprite;
	UISprite birdGroupSprite;
	
	UISprite cureModeActiveSprite;
	UISprite infectModeActiveSprite;
	UISprite cureModeSelectSprite;
	UISprite infectModeSelectSprite;
	
	UISprite startButtonBlockSprite;
	
	UISprite selectBackSprite;
	/// <summary>
	/// 화면 가장자리 왼쪽으로 간 값.
	/// </summary>
	GameObject leftObj;
	/// <summary>
	/// Unmirrored local position of the select backdrop, read once in SetAwake; SetBirdGroupActive
	/// derives both sides from it, so it must be captured before any mirroring.
	/// </summary>
	Vector3 selectBackPos;
	
	UILabel coinLabel;
	
	GameProcessor gameProcessor;
	
	UISprite noticeBirdSprite;
	UISprite noticeQuestSprite;
	UISprite noticeSelectBirdGroupSprite;
	
	GameObject userInfoObj;
	Vector3 userInfoPos1;		// 보이는 상태
	Vector3 userInfoPos2;		// 안보이는 상태
	
	/// <summary>
	/// True while the panel rests at userInfoPos1; EndUserInfoMove flips it only once a slide has
	/// finished.
	/// </summary>
	bool isUserInfoPos1;	
	/// <summary>
	/// Set while an iTween slide runs, so taps during the slide are ignored.
	/// </summary>
	bool isUserInfoMove;
	
	UISprite userInfoButtonSprite;
	
	GameObject freeCoinObj;
	
	//------------------------METHOD-------------
	void Awake(){
		SetAwake();
		// Runs after the caching so the Multiplay child is switched on every time the object
		// wakes.
		transform.FindChild ("Sprite (left_back)/Multiplay").gameObject.SetActive(true);
	}
	
	void SetAwake(){
		// leftObj doubles as the "already cached" marker, so repeat calls from OnEnable skip every
		// lookup; each path must exist, since a missing child makes the chained GetComponent call
		// throw.
		if( leftObj == null )
		{
			
			leftObj = transform.FindChild ("Sprite (left_back)").gameObject;
			
			birdGroupMarkSprite = transform.FindChild ("Other/Name/Sprite (mark)").GetComponent<UISprite>();
			
			userInfoObj = transform.FindChild("UserInfo").gameObject;	
			userInfoButtonSprite = userInfoObj.transform.FindChild("Sprite (button)/Sprite").GetComponent<UISprite>();
			birdGroupBoxSprite = transform.FindChild("Other/Sprite (bird_group)").GetComponent<UISprite>();
			birdGroupSprite = transform.FindChild("Other/Sprite (bird_group)/Sprite").GetComponent<UISprite>();
			
			cureModeActiveSprite = transform.FindChild( "Other/Sprite (start_back)/Sprite (cure)/Sprite (active)" ).GetComponent<UISprite>();
			infectModeActiveSprite = transform.FindChild( "Other/Sprite (start_back)/Sprite (infect)/Sprite (active)" ).GetComponent<UISprite>();
			cureModeSelectSprite = transform.FindChild( "Other/Sprite (start_back)/Sprite (cure)/Sprite (select)" ).GetComponent<UISprite>();
			infectModeSelectSprite = transform.FindChild( "Other/Sprite (start_back)/Sprite (infect)/Sprite (select)" ).GetComponent<UISprite>();

			startButtonBlockSprite = transform.FindChild("Other/Sprite (start_back)/Sprite (start)/Sprite (block)").GetComponent<UISprite>();
			
			selectBackSprite = transform.FindChild("Other/Sprite (start_back)/Sprite (select)").GetComponent<UISprite>();			
			selectBackPos = selectBackSprite.transform.localPosition;
			
			coinLabel = transform.FindChild( "Other/Sprite (coin_box)/Label (coin)" ).GetComponent<UILabel>();
						
			noticeBirdSprite = transform.FindChild("Sprite (left_back)/Sprite (select_bird)/Sprite (notice)").GetComponent<UISprite>();
			noticeQuestSprite = transform.FindChild("Sprite (left_back)/Sprite (quest)/Sprite (notice)").GetComponent<UISprite>();
			freeCoinObj = transform.FindChild("Sprite (left_back)/Sprite (free_coin)").gameObject;
			
			gameProcessor = GameObject.Find ("UI Root/Root").GetComponent<GameProcessor>();
		}
	}
	
	void Start() {
		// Scales the left panel with the screen against a reference height: a screen twice that
		// height gives a factor of 2.
		float adjustLeft = Screen.height / GameManager.SET_HEIGHT;
		
		// Screen.width / 2 is integer division, so on an odd width the panel sits half a pixel off
		// the exact edge.
		leftObj.transform.localPosition = new Vector3(-Screen.width / 2, 0f, 1f);
		leftObj.transform.localScale = new Vector3(adjustLeft, adjustLeft, 1);
		
		transform.FindChild("Other").localScale = new Vector3(GameManager.gameScale, GameManager.gameScale, 1);
		
		// Children of "Other" are already scaled by gameScale, so multiplying by gameDyScale /
		// gameScale gives an effective offset of gameDyScale times the base; with gameScale 1 and
		// gameDyScale 1.2, startBack goes to y -384 and Name to y 180.
		if( GameManager.gameScale != GameManager.gameDyScale )
		{
			float adjustScale = GameManager.gameDyScale * (1f/GameManager.gameScale); 
			GameObject startBack = transform.FindChild("Other/Sprite (start_back)").gameObject;
			startBack.transform.localPosition = new Vector3(0, -320f * adjustScale, 0);
			
			GameObject name = transform.FindChild("Other/Name").gameObject;
			name.transform.localPosition = new Vector3(0f, 150f * adjustScale, 0);
		}
		
		GameObject more = transform.FindChild("More").gameObject;
		// Puts the button 90 scaled units inside the top-right corner; on 1280x720 with scale 1
		// that is (550, 270).
		more.transform.localPosition = new Vector3(Screen.width / 2 - 90f * GameManager.gameScale , Screen.height / 2 - 90f * GameManager.gameScale, 0f);
		more.transform.localScale = new Vector3(GameManager.gameScale, GameManager.gameScale, 1);
	
		float scale = 1f * GameManager.gameScale;
		
		// Both positions share x because the slide tweens only y; on a 720-high screen with scale
		// 1, pos1 y is -470 and pos2 y is -172.
		userInfoPos1 = new Vector3(Screen.width / 2 - 195f * scale, (-Screen.height / 2) - 110f * scale, 0f);
		userInfoPos2 = new Vector3(Screen.width / 2 - 195f * scale, (-Screen.height / 2) + 188f * scale, 0f);
		// The panel starts at pos2, matching isUserInfoPos1 being false.
		userInfoObj.transform.localPosition = userInfoPos2;	
		userInfoObj.transform.localScale = new Vector3(scale, scale, 1);
		
		Debug.LogError("title end");
	}
	
	void Update(){

	}
	
	/// <summary>
	/// Re-caches only when a load has started; after the first run the leftObj guard makes this a
	/// no-op.
	/// </summary>
	void OnEnable() {
		if (GameManager.isLoadStart)
			SetAwake();
	}
	
	public void SetFreeCoinObj(bool flag) {
		freeCoinObj.SetActive(flag);
	}
	
	#region USER_INFO
	/// <summary>
	/// Slides the panel in local space to the y of whichever position it is not at, over 0.45 s
	/// with linear easing. iTween calls EndUserInfoMove on this object by name when it finishes, so
	/// renaming that method would leave isUserInfoMove stuck true.
	/// </summary>
	void MoveUserInfoButton() {
		if (!isUserInfoMove) {
			isUserInfoMove = true;
			
			Hashtable args = new Hashtable();
			args.Add ("islocal", true);
			args.Add ("easeType", iTween.EaseType.linear);
			
			if (isUserInfoPos1)
				args.Add ("y", userInfoPos2.y);
			else
				args.Add ("y", userInfoPos1.y);
			
			args.Add ("time", 0.45f);
			args.Add ("oncomplete", "EndUserInfoMove");
		    args.Add( "oncompletetarget", gameObject );
			iTween.MoveTo (userInfoObj, args);
		}
	}
	
	/// <summary>
	/// Clears the busy flag, flips the resting side and swaps the button art: _02 goes with pos2
	/// and _01 with pos1.
	/// </summary>
	void EndUserInfoMove() {
		
		isUserInfoMove = false;
		if (isUserInfoPos1)	{
			isUserInfoPos1 = false;
			userInfoButtonSprite.spriteName = "silde_btn_001_02";
		}
		else {
			isUserInfoPos1 = true;
			userInfoButtonSprite.spriteName = "silde_btn_001_01";
		}
	}
	
	public void SetNickCoin() {
		
	}	
	#endregion

	void SetPlayModeActive() {
	}
	
	/// <summary>
	/// Any object not named "Sprite (cure)" selects Infect. The save and redraw happen only when
	/// the group really changes, so tapping the side already chosen does nothing.
	/// </summary>
	void SelectBirdGroupButton(GameObject obj) {
		BirdGroup preBirdGroup = GameData.Instance.save.birdGroup;
		
		if( obj.name.Equals("Sprite (cure)") )
			GameData.Instance.save.birdGroup = BirdGroup.Cure;
		else
			GameData.Instance.save.birdGroup = BirdGroup.Infect;
		
		if( preBirdGroup != GameData.Instance.save.birdGroup )
		{
			GameData.Instance.save.SaveBirdGroup("0");
			SetBirdGroupActive();
		}
	}
	
	/// <summary>
	/// Any group other than Cure, including Nothing, falls into the else branch and is drawn as
	/// Infect. The "active" sprite is lit on the side that is not chosen. The select backdrop is
	/// mirrored in x and flipped to sit behind the chosen side.
	/// </summary>
	void SetBirdGroupActive() {
		if (GameData.Instance.save.birdGroup == BirdGroup.Cure) 
		{
			cureModeActiveSprite.enabled = false;
			infectModeActiveSprite.enabled = true;
			
			cureModeSelectSprite.enabled = false;
			infectModeSelectSprite.enabled = false;
			
			selectBackSprite.enabled = true;
			// Multiplying by 1 keeps the captured side; the else branch multiplies by -1 to mirror
			// it.
			selectBackSprite.transform.localPosition = new Vector3(selectBackPos.x * 1, selectBackPos.y, selectBackPos.z);
			selectBackSprite.flip = UIBasicSprite.Flip.Nothing;
			
			birdGroupMarkSprite.spriteName = "title_mark_cure_ver_001";
		}
		else
		{
			cureModeActiveSprite.enabled = true;
			infectModeActiveSprite.enabled = false;
			
			cureModeSelectSprite.enabled = false;
			infectModeSelectSprite.enabled = false;
			
			selectBackSprite.enabled = true;
			selectBackSprite.transform.localPosition = new Vector3(selectBackPos.x * -1, selectBackPos.y, selectBackPos.z);
			selectBackSprite.flip = UIBasicSprite.Flip.Horizontally;
			
			birdGroupMarkSprite.spriteName = "title_mark_infect_ver_001";
		}
		
		// Runs after every redraw, including the one at the end of ShowGameInfo.
		gameProcessor.birdManager.Init(false);
	}
	
	/// <summary>
	/// Returns the default resource sprite unless multiplayer games remain. In that case the saved
	/// country is first set to Usa, so the switch takes the Usa case, returns
	/// "country_select_btn_002_01" and leaves Usa stored in the save.
	/// </summary>
	string GetCountrySpriteName() {
		string spriteName;
		spriteName = "select_country_btn_resource_001";
		Debug.LogWarning("GetCountrySpriteName(){ - GameData.Instance.save.country = " + GameData.Instance.save.country);
		if (GameData.Instance.gamePlay.remainMultiGameCnt > 0) {
			GameData.Instance.save.country = GameCountry.Usa;
			
			switch (GameData.Instance.save.country) {
			case GameCountry.Nothing: spriteName = "select_country_btn_resource_001"; break;
			case GameCountry.Usa: spriteName = "country_select_btn_002_01"; break;
			case GameCountry.Korea: spriteName = "country_select_btn_002_02"; break;
			}
		}
		
		return spriteName;
	}
	
	public void CheckMultiGameStart() {
	}
	
	/// <summary>
	/// Puts the panel back at the hidden pos2 with its flags and button art in the pos2 state, then
	/// rebuilds every label by path lookup on each call.
	/// </summary>
	public void ShowGameInfo() {
		// 게임정보가 숨겨진 상태로 시작.
		isUserInfoPos1 = false;
		isUserInfoMove = false;
		userInfoObj.transform.localPosition = userInfoPos2;	
		userInfoButtonSprite.spriteName = "silde_btn_001_02";
		
	// 유저정보
			userInfoObj.transform.FindChild ("Sprite (name)/Label").GetComponent<UILabel>().text 
				= GameUtil.GetTextValue("title_userinfo_name");
		
			// The nickname label is cleared rather than filled.
			userInfoObj.transform.FindChild ("Sprite (box1)/Sprite (box2)/Label (nick)").GetComponent<UILabel>().text 
				= string.Empty;
		
			// Jwelry와 Coin	
			userInfoObj.transform.FindChild ("Sprite (box1)/Sprite (box2)/JewelCoin/Sprite/Label").GetComponent<UILabel>().text 
				= GameUtil.GetTextValue("title_userinfo_jewelcoin");
			
			userInfoObj.transform.FindChild ("Sprite (box1)/Sprite (box2)/JewelCoin/Label (coin)").GetComponent<UILabel>().text
				= GameData.Instance.save.haveCoin.ToString();
		
			userInfoObj.transform.FindChild ("Sprite (box1)/Sprite (box2)/JewelCoin/Label (jewel)").GetComponent<UILabel>().text
				= GameData.Instance.save.haveJewel.ToString();
			
			
			// 거리
			userInfoObj.transform.FindChild ("Sprite (box1)/Sprite (box2)/Distance/Sprite/Label").GetComponent<UILabel>().text 
				= GameUtil.GetTextValue("title_userinfo_distance");
			
			userInfoObj.transform.FindChild ("Sprite (box1)/Sprite (box2)/Distance/Label (distance)").GetComponent<UILabel>().text 
				= GameData.Instance.gamePlay.LoadHighMoveDistance().ToString() + " m";
			
			// highNum is reused for both high scores, the infect count and then the cure count.
			int highNum;
			// 감염자
			userInfoObj.transform.FindChild ("Sprite (box1)/Sprite (box2)/Infect/Sprite/Label").GetComponent<UILabel>().text 
				= GameUtil.GetTextValue("title_userinfo_infect");
			
			highNum = GameData.Instance.gamePlay.LoadHighInfectNum();
			
			// The single highNum argument fills the "people" format; the Cure row reuses the same
			// key.
			userInfoObj.transform.FindChild ("Sprite (box1)/Sprite (box2)/Infect/Label (infect)").GetComponent<UILabel>().text 
				= GameUtil.GetTextFormatValue("title_userinfo_people", new object[1]{highNum});
			
			// 치료감
			userInfoObj.transform.FindChild ("Sprite (box1)/Sprite (box2)/Cure/Sprite/Label").GetComponent<UILabel>().text 
				= GameUtil.GetTextValue("title_userinfo_cure");
			
			highNum = GameData.Instance.gamePlay.LoadHighCureNum();
			
			userInfoObj.transform.FindChild ("Sprite (box1)/Sprite (box2)/Cure/Label (cure)").GetComponent<UILabel>().text 
				= GameUtil.GetTextFormatValue("title_userinfo_people", new object[1]{highNum});

		// With no group chosen, all three title widgets are hidden. SetBirdGroupActive, called at
		// the end, draws Nothing as Infect but leaves the save at Nothing until one is chosen.
		if (GameData.Instance.save.birdGroup == BirdGroup.Nothing)
		{
			birdGroupMarkSprite.enabled = false;
			birdGroupBoxSprite.enabled = false;
			birdGroupSprite.enabled = false;
		}
		else
		{
			birdGroupMarkSprite.enabled = true;
			
			// Any group other than Nothing and Infect gets the cure art.
			if (GameData.Instance.save.birdGroup == BirdGroup.Infect)
			{
				birdGroupMarkSprite.spriteName = "title_mark_infect_ver_001";
				birdGroupBoxSprite.spriteName = "btn_red_001";
				birdGroupSprite.spriteName = "infect_btn_001";
			}
			else
			{
				birdGroupMarkSprite.spriteName = "title_mark_cure_ver_001";
				birdGroupBoxSprite.spriteName = "btn_green_001";
				birdGroupSprite.spriteName = "cure_btn_001";
			}
			
			// Resizes the widgets to the newly assigned sprite art before they are shown.
			birdGroupMarkSprite.MakePixelPerfect();
			birdGroupSprite.MakePixelPerfect();
			
			birdGroupBoxSprite.enabled = true;
			birdGroupSprite.enabled = true;
		}
		
		// The coin box label formats the same haveCoin value written into the panel.
		coinLabel.text = GameUtil.GetTextFormatValue("title_coin", new object[1]{GameData.Instance.save.haveCoin});

		// The notice badges show only when the processor reports something new.
		noticeBirdSprite.enabled = gameProcessor.IsNoticeBird();
		noticeQuestSprite.enabled = gameProcessor.IsNoticeQuest();
		
		SetBirdGroupActive();
	}
	
	public void SetNoticeSelectBirdGroup(bool isFlag) {
	}
	
	void SelectPlayMode(GameObject buttonObj) {
	}
}
