/*
 * Drives the NGUI in-game HUD and the single and multiplayer result screens. Start resolves every
 * widget through fixed child paths under this transform and fills two iTween parameter tables. The
 * other methods rely on those cached references, so they must not run before Start. During a run
 * the game pushes distance, infection count, coins, lives and bonus progress through the setters,
 * and Init resets the HUD for a new run. ShowResult compares the run's numbers in GameData against
 * the stored highs, saves and reports any new record, then fills the result labels.
 * GameManager.isMultiPlay decides whether the pause and replay buttons are shown.
 */
using UnityEngine;
using System.Collections;

public class UIManager : MonoBehaviour 
{
    #region member variables
    /// <summary>
    /// Nine digits, matching the nine slots in distanceNumberSprite, so a clamped value always
    /// fits.
    /// </summary>
    const int DISTANCE_NUMBER_MAXIUM_LIMIT = 999999999;
	
	private UILabel distanceLabel;									// distance
	
	private UILabel infectedLabel;									// infected people number
	private UILabel coinLabel;										// get coin
	private UISprite infectedSprite;								// 감염 or 치료 표시용 스프라이트
	private UISprite coinSprite;
	private GameObject infectedObj;
	private GameObject coinObj;
	
	private UILabel selectLabel;									// not game ui
	
	private Ray touchRay;

	private GameObject resultObj;									// result ui
	private GameObject resultPlayButtonObj;							// result play button object;
	public GameObject pauseButtonObj;								// 게임 플레이 중 pause 버튼 객체
	private GameObject inGameObj;
	private GameObject bonusLightObj;								// 보너스 스테이지에서 깜빡이는 애니메이션 오브젝트;
	private UISprite bonusFrontSprite;

	private GameObject distanceMObj;								// 디스턴스 텍스트. m 텍스트와 겹치면서 자리 조정용 객체
	
	public ResultInfo resultInfo = new ResultInfo();				// 결과 화면 표시용 라벨(싱글게임)
	public ResultInfo highResultInfo = new ResultInfo();			// 역시 기록용 라벨(싱글)

	private UISprite infectNewSprite;								// 신기록이면 사운드 출력하기 위함(감염자 수)
	private UISprite distanceNewSprite;								// 신기록이면 사운드 출력하기 위함(거리)

    private UISprite touchSprite;
    #endregion

    #region member methods
    private float showTouchTime = 0.0f; 

	/// <summary>
	/// Five heart slots; InitLife and SetLife index these arrays directly, so a limit above 5
	/// throws.
	/// </summary>
	private UISprite[] lifeSprite = new UISprite[5];
	private GameObject[] lifeOnObj = new GameObject[5];
	private GameObject[] lifeOffObj = new GameObject[5];
	/// <summary>
	/// Tween tables are filled once in Start and reused; both scale up to Vector3.one, so the
	/// caller sets a smaller start scale first.
	/// </summary>
	private Hashtable newScoreHash = new Hashtable();
	private Hashtable bounceHash = new Hashtable();
	/// <summary>
	/// Start scale for the bounce and new-record tweens, so each one grows from half size back to
	/// full.
	/// </summary>
	private Vector3 halfOne = new Vector3(0.5f, 0.5f, 1f);
	private GameObject[] bonusAlphabetObj = new GameObject[3];
	/// <summary>
	/// Digit sprites for the distance readout, filled from the last slot leftward by SetDistance.
	/// </summary>
	private UISprite[] distanceNumberSprite = new UISprite[9];
	
	// 멀티 결과 화면 출력 관련 변수
	private ResultMulti[] resultMulti = new ResultMulti[2];
	
	/// <summary>
	/// Scratch vectors reused by GetTempVector3/GetTempVector2 to avoid new allocations; Vector3 is
	/// a struct, so callers receive a copy.
	/// </summary>
	private Vector3 tempVector3 = Vector3.zero;
	private Vector2 tempVector2 = Vector2.zero;
    #endregion

    #region interface(public) methods
	void Awake()
	{
	}
	
    void Start()
    {		
        #region 인게임 ui 오브젝트 찾기
		// Every path here must match the prefab hierarchy exactly: FindChild returns null when no
		// child matches, and the following .gameObject or GetComponent call then throws.
		pauseButtonObj = transform.FindChild("InGame/Up/Pause").gameObject;
		inGameObj = transform.FindChild("InGame").gameObject;
        // get distance label
        GameObject inGameDistanceObj = transform.FindChild("InGame/Up/Distance").gameObject;
		distanceLabel = inGameDistanceObj.transform.FindChild("Label (distance)").GetComponent<UILabel>();
		
		// get user info
		infectedObj = transform.FindChild("InGame/Up/Infected").gameObject;
		infectedLabel = infectedObj.transform.FindChild("Label (infected)").GetComponent<UILabel>();
		infectedSprite = infectedObj.transform.FindChild("Sprite").GetComponent<UISprite>();

		// get life info
		GameObject inGameLifeObj = transform.FindChild("InGame/Up/Life").gameObject;
		// Heart children are named life_1 to life_5 (one-based), while the arrays are zero-based.
		for(int i=0; i<lifeSprite.Length; i++)
		{
			lifeSprite[i] = inGameLifeObj.transform.FindChild("Sprite (life_" + (i+1) + ")").GetComponent<UISprite>();
			lifeOnObj[i] = lifeSprite[i].transform.FindChild("EF_Hart_On").gameObject;
			lifeOffObj[i] = lifeSprite[i].transform.FindChild("EF_Hart_Off").gameObject;
		}

		coinObj = transform.FindChild("InGame/Up/Coin").gameObject;
		coinSprite = coinObj.transform.FindChild("Sprite").GetComponent<UISprite>();
		coinLabel = coinObj.transform.FindChild("Label (coin)").GetComponent<UILabel>();		
		// 보너스 스테이지 알파벳
		for(int i=0; i<bonusAlphabetObj.Length; i++)
		{
			// Bonus letter children are named from Sprite (0) to Sprite (2), zero-based.
			bonusAlphabetObj[i] = transform.FindChild("InGame/Down/Bonus/Sprite (" + i + ")").gameObject;
		}
		bonusLightObj = transform.FindChild("InGame/Down/Bonus/Sprite (light)").gameObject;
		bonusFrontSprite = transform.FindChild("InGame/Down/Bonus/Sprite (front)").GetComponent<UISprite>();
		
		// get touch Sprite
		touchSprite = transform.FindChild("InGame/Middle/Sprite").GetComponent<UISprite>();
		#endregion

		#region 결과 화면 표시용 오브젝트 찾기(싱글)
		resultObj = transform.FindChild("Result").gameObject;
		resultPlayButtonObj = resultObj.transform.FindChild("Sprite (box)/Button (menu)/Sprite (start)").gameObject;
		
		resultInfo.infectedNum = resultObj.transform.FindChild("Sprite (box)/Sprite (now)/Infect/Sprite/Label (value1)").GetComponent<UILabel>();
		resultInfo.distance = resultObj.transform.FindChild("Sprite (box)/Sprite (now)/Distance/Sprite/Label (value1)").GetComponent<UILabel>();
		resultInfo.coin = resultObj.transform.FindChild("Sprite (box)/Sprite (now)/Coin/Sprite/Label (value1)").GetComponent<UILabel>();
		
		highResultInfo.infectedNum = resultObj.transform.FindChild("Sprite (box)/Sprite (high)/Highscore/Label (value1)").GetComponent<UILabel>();
		highResultInfo.distance = resultObj.transform.FindChild("Sprite (box)/Sprite (high)/Highscore/Label (value2)").GetComponent<UILabel>();
		#endregion

		#region 거리 표시 조정용 오브젝트 찾기
		distanceMObj = transform.FindChild("InGame/Up/Distance/m").gameObject;
		for(int i=0; i<distanceNumberSprite.Length; i++)
		{
			// The nine digit sprites, Sprite (0) to Sprite (8), sit under the m object, so moving
			// distanceMObj also moves the digits.
			distanceNumberSprite[i] = transform.FindChild("InGame/Up/Distance/m/Sprite (" + i + ")").GetComponent<UISprite>();
		}
		#endregion
		
		#region 결과 ui 정보 표시용
		infectNewSprite = resultObj.transform.FindChild("Sprite (box)/Sprite (now)/Infect/Sprite/New/Sprite (new)").GetComponent<UISprite>();
		distanceNewSprite = resultObj.transform.FindChild("Sprite (box)/Sprite (now)/Distance/Sprite/New/Sprite (new)").GetComponent<UISprite>();
		#endregion

		#region 멀티게임 결과 ui 표시용 오브젝트 찾기
		// Two multiplayer result slots, User0 and User1; SetResultMulti's index must be 0 or 1.
		for(int i=0; i<resultMulti.Length; i++)
		{
			GameObject multiObj = transform.FindChild("Result_Multi/Other/User/User" + i).gameObject;
			resultMulti[i] = new ResultMulti();
			resultMulti[i].resultSprite = multiObj.transform.FindChild("Sprite (result)").GetComponent<UISprite>();
            resultMulti[i].birdSprite = multiObj.transform.FindChild("Explain/Sprite (bird)").GetComponent<UISprite>();
            resultMulti[i].id = multiObj.transform.FindChild("Explain/Label (id)").GetComponent<UILabel>();
			resultMulti[i].distanceLabel = multiObj.transform.FindChild("Explain/Distance/Label (value1)").GetComponent<UILabel>();
			resultMulti[i].infectLabel = multiObj.transform.FindChild("Explain/Infect/Label (value1)").GetComponent<UILabel>();
			resultMulti[i].coinLabel = multiObj.transform.FindChild("Explain/Coin/Label (value1)").GetComponent<UILabel>();
		}
		#endregion
		
		#region ihashtable 초기화
		// islocal makes the tweens act on local scale; the new-record badge eases back over 1 s,
		// while the HUD bounce uses an elastic ease over 0.45 s.
		newScoreHash.Add("islocal", true);
        newScoreHash.Add("easeType", iTween.EaseType.easeInOutBack);
		newScoreHash.Add("scale", Vector3.one);
        newScoreHash.Add("time", 1f);

		bounceHash.Add("islocal", true);
		bounceHash.Add("easeType", iTween.EaseType.easeOutElastic);
		bounceHash.Add("scale", Vector3.one);
		bounceHash.Add("time", 0.45f);        
		#endregion
    }
	
	void Update ()
	{
	
	}
	
	// 인게임 ui 초기화용 함수(인게임 랜덤 버드 게임 시작시 호출)
	public void Init()
	{
        // Set distance
		SetDistance(0);
        // Set infected num
		SetInfectedNum(GameData.Instance.gamePlay.infectNum);
        // 감염 / 치료 글자 표시용 스프라이트
		UISprite resultInfectNumMarkSprite = resultObj.transform.FindChild("Sprite (box)/Sprite (now)/Infect/Sprite/Sprite (mark)").GetComponent<UISprite>();
		UISprite highInfectNumMarkSprite = resultObj.transform.FindChild("Sprite (box)/Sprite (high)/Highscore/Sprite (mark)").GetComponent<UISprite>();
        // 기본 버드인지 장기 버드인지 체크 후 스프라이트 변경
		if(GameData.Instance.save.birdGroup == BirdGroup.Cure)
		{
			// Only the Cure group gets the cure icon; any other group, Nothing included, gets the
			// biohazard icon. The same sprite name is then copied to both result marks so the HUD
			// and result screen agree.
			infectedSprite.spriteName = "cure_icon_001";
		}
		else
		{
			infectedSprite.spriteName = "biohazard_icon_001";
		}
		infectedSprite.MakePixelPerfect();
		infectedSprite.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
		resultInfectNumMarkSprite.spriteName = infectedSprite.spriteName;
		resultInfectNumMarkSprite.MakePixelPerfect();
		highInfectNumMarkSprite.spriteName = infectedSprite.spriteName;
		highInfectNumMarkSprite.MakePixelPerfect();
		
		// Result headings are looked up through GameUtil.GetTextValue each time Init runs, so they
		// follow the current language.
		resultObj.transform.FindChild("Sprite (box)/name (result)/Sprite (box)/Label").GetComponent<UILabel>().text = GameUtil.GetTextValue("result_name");
		resultObj.transform.FindChild("Sprite (box)/name (best)/Label (name)").GetComponent<UILabel>().text = GameUtil.GetTextValue("result_best_name");
		
		SetBonusLight(false);
		touchSprite.gameObject.SetActive(false);
		showTouchTime = 0f;
		
		// The pause button is hidden in multiplayer and shown in single play.
		pauseButtonObj.SetActive(!GameManager.isMultiPlay);
    }

	
    public void ShowTouchMessage()
    {
        // Time accumulates only while this is called, so it blinks only when called every frame:
        // visible up to 0.5 s, hidden until 1 s, then reset, giving a 1 s cycle. At 0.7 s the
        // sprite is hidden.
        showTouchTime += Time.deltaTime;

        if (showTouchTime <= 0.5f)
        {
            if (!touchSprite.gameObject.activeSelf)
            {
                touchSprite.gameObject.SetActive(true);
            }
        }
        else
        {
            if (touchSprite.gameObject.activeSelf)
            {
                touchSprite.gameObject.SetActive(false);
            }

            if (showTouchTime >= 1f)
            {
                showTouchTime = 0f;
            }
        }
    }

    public void EndTouchMessage()
    {
        touchSprite.gameObject.SetActive(false);

    }

    public void SetDistance(int m)
    {
        // The clamp keeps the string at nine characters or fewer, so spriteIndex never goes below
        // zero for a non-negative m.
        if (m > DISTANCE_NUMBER_MAXIUM_LIMIT)
        {
            m = DISTANCE_NUMBER_MAXIUM_LIMIT;
        }
        string tempStr = m.ToString();
        int spriteIndex = distanceNumberSprite.Length - 1;

        int count = 0;
        // Hides the first eight slots only; the last slot is always rewritten below, because any
        // number has at least one digit.
        for (int i = 0; i < spriteIndex; i++)
        {
            distanceNumberSprite[i].enabled = false;
        }
        // Digits fill right to left. For m = 1234, slots 8, 7, 6 and 5 get 4_001, 3_001, 2_001 and
        // 1_001, and count is 4.
        for (int i = tempStr.Length - 1; i >= 0; i--)
        {
            distanceNumberSprite[spriteIndex].spriteName = tempStr[i].ToString() + "_001";
            distanceNumberSprite[spriteIndex--].enabled = true;
            count++;
        }

        // 거리 m의 글자 위치 조정 (자리수가 많으면 오른쪽으로 이동하는 것 방지코드);
        distanceMObj.transform.localPosition = GetTempVector3(-250 + count * 7, 0f, 0f);
    }

    public void SetInfectedNum(int n)
    {
        infectedLabel.text = n.ToString();
        // Only positive counts bounce, so the reset to zero in Init shows no animation.
        if (n > 0)
        {
            BounceObj(infectedObj);
        }
    }

    /// <summary>
    /// Resets every slot to a full heart, shows only the first limit slots, and switches off both
    /// heart effects.
    /// </summary>
    public void InitLife(int limit)
    {
        for (int i = 0; i < lifeSprite.Length; i++)
        {
            lifeSprite[i].spriteName = "hp_hart_icon_front_001";
            if(i < limit)
            {
                lifeSprite[i].enabled = true;
            }
            else
            {
                lifeSprite[i].enabled = false;
            }
            lifeOnObj[i].SetActive(false);
            lifeOffObj[i].SetActive(false);
        }
    }
    
    /// <summary>
    /// Slots below life show full hearts, and slots from life up to limit-1 show empty ones; slots
    /// at limit and above are left as they are. For life 2 and limit 3 the result is full, full,
    /// empty. Only the slot equal to bounceIndex bounces, so -1 bounces none.
    /// </summary>
    public void SetLife(int life, int bounceIndex, int limit)
    {
        for (int i = 0; i < limit; i++)
        {
            if (i < life)
            {
                lifeSprite[i].spriteName = "hp_hart_icon_front_001";
            }
            else
            {
                lifeSprite[i].spriteName = "hp_hart_icon_back_001";
            }

            if (i == bounceIndex)
            {
                lifeSprite[i].transform.localScale = halfOne;
                iTween.ScaleTo(lifeSprite[i].gameObject, bounceHash);
            }
        }
    }

    public void ActionObjLife(int index, bool isOn)
    {
        // Deactivating and then reactivating makes the effect object pass through enable again
        // even if it was already active.
        if (isOn)
        {
            lifeOnObj[index].SetActive(false);
            lifeOnObj[index].SetActive(true);
        }
        else
        {
            lifeOffObj[index].SetActive(false);
            lifeOffObj[index].SetActive(true);
        }
    }

    public void SetCity(string city)
    {

    }

    public void SetCoin(int n)
    {
        coinLabel.text = n.ToString();
        if (n > 0)
        {
            BounceObj(coinObj);
        }
    }
	
	public void SetBonusAlphabet(int n)
	{
		for(int i=0; i<bonusAlphabetObj.Length; i++)
		{
			// -1 hides all three letters; any other value switches on only that letter and leaves
			// the others as they are, so letters collect over calls. Values outside -1 to 2 change
			// nothing.
			if(n == -1)
			{
				bonusAlphabetObj[i].SetActive(false);
			}
			else if(n == i)
			{
                bonusAlphabetObj[i].SetActive(true);
			}
			
		}
	}

    public void BonusAlphabetFill(float a)
    {
        // Zero or less hides the front sprite instead of showing an empty fill.
        if (a <= 0f)
        {
            bonusFrontSprite.enabled = false;
        }
        else
        {
			bonusFrontSprite.enabled = true;
            bonusFrontSprite.fillAmount = a;
        }

    }
	
	public void SetBonusLight(bool isFlag)
	{		
		bonusLightObj.SetActive(isFlag);
	}

    private void BounceObj(GameObject obj)
    {
        // Snap to half size, then let the elastic tween grow the object back to full scale.
        obj.transform.localScale = halfOne;
        iTween.ScaleTo(obj, bounceHash);
    }
	
	// 멀티 결과 화면 출력용 함수
	public void SetResultMulti(int index, string id, bool isWin, 
		string birdSpriteName, int distance, int infectNum, int coin)
	{
		// Chooses the win or lose font sprite; MakePixelPerfect then sizes each sprite to its new
		// image.
		if (isWin)
        {
            resultMulti[index].resultSprite.spriteName = "win_font_001";
        }
        else
        {
            resultMulti[index].resultSprite.spriteName = "lose_font_001";
        }
        resultMulti[index].resultSprite.MakePixelPerfect();
        resultMulti[index].birdSprite.spriteName = birdSpriteName;
        resultMulti[index].birdSprite.MakePixelPerfect();
        resultMulti[index].id.text = id;
        resultMulti[index].distanceLabel.text = distance.ToString();
        resultMulti[index].infectLabel.text = infectNum.ToString();
        resultMulti[index].coinLabel.text = coin.ToString();
	}
	
	// 멀티 결과 화면 출력용 함수(1.4 deprecated)
	public void ShowResultMulti()
	{
	}
	
	public void SetResultObj()
	{
		// In multiplayer this only hides the replay button and leaves resultObj's active state as
		// it was; in single play it activates both.
		if(GameManager.isMultiPlay)
		{
			resultPlayButtonObj.SetActive(false);
		}
		else
		{
			resultObj.SetActive(true);
			
			if(!resultPlayButtonObj.activeSelf)
			{
				resultPlayButtonObj.SetActive(true);
			}
		}
	}
	
	
    public void ShowResult()
    {
		resultObj.SetActive(true);
		if(GameManager.isMultiPlay)
		{
			resultPlayButtonObj.SetActive(false);
		}
		else
		{
			if(!resultPlayButtonObj.activeSelf)
	        {
	            resultPlayButtonObj.SetActive(true);
	        }
		}
		
        // Highs are read before anything is saved below, so every later comparison still uses the
        // previous record.
        int highInfectNum = GameData.Instance.save.birdGroup == BirdGroup.Cure ?
                            GameData.Instance.gamePlay.LoadHighCureNum() : GameData.Instance.gamePlay.LoadHighInfectNum();
        int highDistance = GameData.Instance.gamePlay.LoadHighMoveDistance();

        // Strictly greater: tying the old record neither saves, reports nor shows the new badge.
        if (GameData.Instance.gamePlay.infectNum > highInfectNum)
        {
            if (GameData.Instance.save.birdGroup == BirdGroup.Cure)
            {
                GameData.Instance.gamePlay.SaveHighCureNum();
                GameCenterSingleton.Instance.ReportScore(GameData.Instance.gamePlay.infectNum, LeaderBoardKind.Cure);
            }
            else
            {
                GameData.Instance.gamePlay.SaveHighInfectNum();
                GameCenterSingleton.Instance.ReportScore(GameData.Instance.gamePlay.infectNum, LeaderBoardKind.Infect);
            }
        }

        if (GameData.Instance.gamePlay.moveDistance > highDistance)
        {
            GameData.Instance.gamePlay.SaveHighMoveDistance();
            GameCenterSingleton.Instance.ReportScore(GameData.Instance.gamePlay.moveDistance, LeaderBoardKind.Distance);
        }

        resultInfo.infectedNum.text = GameData.Instance.gamePlay.infectNum.ToString()
                                       + GameUtil.GetTextValue("result_people");
        resultInfo.distance.text = GameData.Instance.gamePlay.moveDistance.ToString() + "m";
        resultInfo.coin.text = GameData.Instance.gamePlay.coin.ToString() + GameUtil.GetTextValue("result_coin");

        // Repeats the record test against the pre-save high. On a new record the high label copies
        // the current label; otherwise it shows the old high.
        if (GameData.Instance.gamePlay.infectNum > highInfectNum)
        {
            infectNewSprite.enabled = true;
            infectNewSprite.parent.transform.localScale = GetTempVector3(0.5f, 0.5f, 1f);
            iTween.ScaleTo(infectNewSprite.parent.gameObject, newScoreHash);
            highResultInfo.infectedNum.text = resultInfo.infectedNum.text;
        }
        else
        {
			infectNewSprite.enabled = false;
            highResultInfo.infectedNum.text = highInfectNum.ToString() + GameUtil.GetTextValue("result_people");
        }

        if (GameData.Instance.gamePlay.moveDistance > highDistance)
        {
            highResultInfo.distance.text = resultInfo.distance.text;
            distanceNewSprite.enabled = true;
            distanceNewSprite.parent.transform.localScale = GetTempVector3(0.5f, 0.5f, 1f);
            iTween.ScaleTo(distanceNewSprite.parent.gameObject, newScoreHash);
        }
        else
        {
            highResultInfo.distance.text = highDistance.ToString() + "m";
            distanceNewSprite.enabled = false;
        }

        // A single sound even when both records are broken.
        if (infectNewSprite.enabled || distanceNewSprite.enabled)
        {
            GameManager.gameProcessor.PlaySound(SoundKind.BestScore);
        }
    }

    private void GetBirdCheck()
    {
        GameManager.gameProcessor.CheckConfirmPopup2();
    }


    public void GameTouch(Camera cam, Vector3 touchPosition, int touchInfoIndex, ref TouchInfo touchInfo)
    {
        touchRay = cam.ScreenPointToRay(touchPosition);
        switch (touchInfo.state)
        {
            case TouchState.Began:
                break;
            case TouchState.Move:
                break;
            case TouchState.End:
                break;
        }

        // touchInfo is passed by ref, so an ended touch is reset in the caller's own copy.
        if (touchInfo.state == TouchState.End)
        {
            touchInfo.Initialize();
        }
    }
	
	public void SetActiveInGame(bool flag)
	{
		inGameObj.SetActive(flag);
	}
 
    #endregion
	
	#region private methods
	/// <summary>
	/// Overwrites the shared scratch field on every call; the returned struct is a copy, so later
	/// calls don't change earlier results.
	/// </summary>
	private Vector3 GetTempVector3(float x, float y, float z)
	{
		tempVector3.x = x;
		tempVector3.y = y;
		tempVector3.z = z;
		return tempVector3;
	}
	
	/// <summary>
	/// The Vector2-to-Vector3 conversion sets z to 0.
	/// </summary>
	private Vector3 GetTempVector2(float x, float y)
	{
		tempVector2.x = x;		
		tempVector2.y = y;
		return (Vector3)tempVector2;
	}
	#endregion
	
	/// <summary>
	/// Label set for one result column; Start assigns all three for resultInfo, but only
	/// infectedNum and distance for highResultInfo.
	/// </summary>
	public class ResultInfo
	{
		public UILabel infectedNum;
		public UILabel distance;
		public UILabel coin;
	}
	
	/// <summary>
	/// Widgets for one multiplayer result slot, filled by Start and written by SetResultMulti.
	/// </summary>
	public class ResultMulti
	{
		public UILabel id;
		public UISprite resultSprite;
		public UISprite birdSprite;
		public UILabel distanceLabel;
		public UILabel infectLabel;
		public UILabel coinLabel;
	}
}
