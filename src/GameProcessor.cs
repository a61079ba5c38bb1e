/*
 * Runs the game from one MonoBehaviour. Awake caches the scene's UI panels and subsystems and
 * registers itself in GameManager.gameProcessor; Start loads the saved data and the language, then
 * moves between screens through GoState (logo, title, bird select, country, quest, setting, shop,
 * opening, play). A timed logo chain starts the ad and platform services and sends the server
 * login, and both login replies open the title. During a run, Update counts play time and, after a
 * death, picks a revival, the game-over panel or the results. GoResult adds the run's totals to
 * the save, unlocks birds and queues reward popups. Three shared popups each store a kind that
 * their button handler switches on, and this class also handles music, sound effects, pause and
 * resume.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameProcessor : MonoBehaviour {
	/// <summary>
	/// Filled in Awake, which also sets GameManager.gameProcessor, so other scripts reach these
	/// subsystems through that reference.
	/// </summary>
	[HideInInspector]
	public BirdManager birdManager;
	[HideInInspector]
	public ObjectManager objectManager;
	[HideInInspector]
	public UIManager uiManager;
	[HideInInspector]
	public Obstacle obstacle;
	[HideInInspector]
	public Background background;
	[HideInInspector]
	public Roulette roulette;
	[HideInInspector]
	public Lobby lobby;
	[HideInInspector]
	public Title title;
	[HideInInspector]
	public Country country;
	[HideInInspector]
	public Opening opening;
	[HideInInspector]
	public Fade fade;
	[HideInInspector]
	public Shop shop;
	
	private enum RevivalKind { Item, Ad };
	/// <summary>
	/// Holds the state PauseGame saw just before switching to Pause. ResumeGame restores it, and
	/// GoTitle and GoStartGame_1 check it to end a paused bonus stage. The initializer reads
	/// GameManager.gamePlayState when the component is created.
	/// </summary>
	private GamePlayState beforeGamePlayState = GameManager.gamePlayState;
	/// <summary>
	/// Seconds spent in the End play state. Update moves on once it reaches 2.0 and resets it, and
	/// InitGame zeroes it for each run.
	/// </summary>
	private float endPlayingTime;
	/// <summary>
	/// Set true by each of the Set*Popup methods and cleared by ConfirmPopupButton and
	/// SelectPopupButton.
	/// </summary>
	[HideInInspector]
	public bool isShowPopup;
	
	[HideInInspector]
	public bool isBonusStage;
	
	[HideInInspector]
	public GameObject obstacleObj;
	[HideInInspector]
	public GameObject backgroundObj;
	
	private GameObject birdObj;
	private GameObject titleObj;
	private GameObject selectBirdObj;
	private GameObject shopObj;
	private GameObject ingameObj;
	private GameObject resultObj;
	private GameObject resultMultiObj;
	private GameObject gameoverObj;
	private GameObject pauseObj;
	private GameObject selectBirdGroupObj;
	private GameObject countryObj;
	private GameObject questObj;
	private GameObject settingObj;
	private GameObject rouletteObj;
	[HideInInspector]
	public GameObject lobbyObj;
	
	private GameObject reviewObj;
	
	/// <summary>
	/// Select popup is an ok/cancel dialog. SetSelectPopup fills its label and stores the kind,
	/// plus a price for bird purchases, that SelectPopupButton switches on.
	/// </summary>
	private GameObject selectPopupObj;
	private UILabel selectPopupLabel;
	private UISprite selectPopupMarkSprite;
	private PopupKind selectPopupKind;
	
	/// <summary>
	/// Confirm popup is a single-button dialog; SetConfirmPopup records the kind that
	/// ConfirmPopupButton switches on.
	/// </summary>
	private GameObject confirmPopupObj;
	private UILabel confirmPopupLabel;
	private UISprite confirmPopupMarkSprite;
	private PopupKind confirmPopupKind;
	
	/// <summary>
	/// Second confirm popup, used after a single-player run to announce a newly unlocked bird or a
	/// cleared quest; it shows either the bird sprite or the quest sprite.
	/// </summary>
	private GameObject confirmPopup2Obj;
	private UILabel confirmPopup2Label;
	private UISprite confirmPopup2MarkSprite;
	private UISprite confirmPopup2BirdSprite;
	private UISprite confirmPopup2QuestSprite;
	private Popup2Kind confirmPopup2Kind;
	/// <summary>
	/// iTween settings filled once in Start and reused by every SetConfirmPopup2 call to grow the
	/// popup from half size to full size.
	/// </summary>
	private Hashtable confirmPopup2Hash = new Hashtable();
	
	private SelectBird selectBird;
	
	/// <summary>
	/// Price type and amount for a BirdBuy select popup; the ok branch compares the amount against
	/// the player's coins or jewels.
	/// </summary>
	private BirdTakeCondition selectPopupBuyKind;
	private float selectPopupBuyValue;
	private bool isCheckGamecenter;
	private bool isClearData;
	
	private int networkErrorCnt;
	
	/// <summary>
	/// Debounce flag set for one second by SetDelayButton, so a second tap on start within that
	/// second does nothing.
	/// </summary>
	[HideInInspector]
	public bool isDelayButton;
	
	/// <summary>
	/// Written by CheckFirstGetBird during GetBird: the group and index of the first bird unlocked
	/// this run, and how many birds were unlocked in total. SetConfirmPopup2 and CheckConfirmPopup2
	/// read them.
	/// </summary>
	private BirdGroup getBirdGroup;
	private int getFirstBirdIndex;
	private int getBirdNum;
	
	[HideInInspector]
	public int revivalUseJewelCnt;
	[HideInInspector]
	public int revivalUseAdCnt;
	
	[HideInInspector]
	public bool isTutorialMode;
	
	private float tempTime;
	
	private int adsCnt = 2;
	/// <summary>
	/// Counts calls to AfterAdmobMovie in this session; only the first call tries the picture ad.
	/// </summary>
	private int adViewCnt;
	
	private RevivalKind revivalKind;
	
	/// <summary>
	/// Runs started this session, counted by InitGame according to mode.
	/// </summary>
	private int playGameSingleCnt;
	private int playGameMultiCnt;
	
	/// <summary>
	/// Makes the review check run only on the first title visit of a session.
	/// </summary>
	private bool isCheckShowReviewPopup;
	
	public GoogleAnalyticsV3 googleAnalytics;
	
	private bool isEndPush;
	
	private GameObject logoObj;
	private UITexture logoTexture;
	private UISprite logoSprite;
	
	private WebViewObject webViewObj;
	
	public AudioClip buttonAudioClip;
	public AudioClip boosterAudioClip;
	public AudioClip getItemAudioClip;
	public AudioClip dieAudioClip;
	public AudioClip infectAudioClip;
	public AudioClip jumpAudioClip;
	public AudioClip startLineAudioClip;
	public AudioClip buildingExplosionAudioClip;
	public AudioClip cureOpeningAudioClip;
	public AudioClip questClearAudioClip;
	public AudioClip bestScoreAudioClip;
	public AudioClip getItemLifeAudioClip;
	public AudioClip itemNoticeAudioClip;
	public AudioClip getItemAllAudioClip;
	public AudioClip revivalAudioClip;
	public AudioClip titleAudioClip;
	public AudioClip playAudioClip;
	public AudioClip bonusStageAudioClip;
	public AudioClip rouletteAudioClip;
	/// <summary>
	/// Music kind last started by PlayBgmSound. ResumeBgm uses it to pick which setting gates
	/// playback, and PlayBgmSound uses it to avoid restarting the same track.
	/// </summary>
	private SoundKind beforeSoundKind;
	
	/// <summary>
	/// Creates a hidden web view that loads a fixed address carrying the device identifier. It
	/// saves isShowWebView, so Start skips this call while that saved flag stays true, and
	/// schedules DeleteWebviewObj for 20 seconds later. The message callback passed to Init ignores
	/// every message.
	/// </summary>
	void SetWebView () {
		webViewObj = new GameObject("WebViewObject").AddComponent<WebViewObject>();
		webViewObj.Init((msg) => {
		});
		
		webViewObj.SetVisibility(false);
		string market = "google";
		string url = "http://redirect.example/rd_get.php?gname=bvz&market=" + market + "&uuid=" + SystemInfo.deviceUniqueIdentifier;
		webViewObj.LoadURL (url);
		GameData.Instance.save.isShowWebView = true;
		GameData.Instance.save.SaveWebView ();
		Invoke ("DeleteWebviewObj", 20.0f);
	}
	
	void DeleteWebviewObj () {
		// Looks the object up by the same name SetWebView gave it, so the two names must stay
		// equal.
		GameObject webviewObj = GameObject.Find("WebViewObject").gameObject;
		if (webviewObj != null)
			Destroy (webviewObj);
	}
	
	void Awake () {
		Debug.LogError ("SystemInfo.deviceUniqueIdentifier = " + SystemInfo.deviceUniqueIdentifier);
		// Caps rendering at 60 frames per second.
		Application.targetFrameRate = 60;
		
		// gameDyScale always follows screen height alone. gameScale below becomes the smaller of
		// the width and height ratios, so the whole design area fits on screen.
		GameManager.gameDyScale = Screen.height / GameManager.SET_HEIGHT;
		GameManager.gameScale = Screen.height / GameManager.SET_HEIGHT;
		
		float heightScale = Screen.height / GameManager.SET_HEIGHT;
		float widthScale = Screen.width / GameManager.SET_WIDTH;
		// Example: if the width ratio is 1.5 and the height ratio 1.2, gameScale becomes 1.2 and
		// reverseGameScale becomes 1 / 1.2, about 0.833.
		if (widthScale < heightScale) {
			GameManager.gameScale = widthScale;
		} else {
			GameManager.gameScale = heightScale;
		}
		GameManager.reverseGameScale = 1 / GameManager.gameScale;
		
		Debug.LogError ("GameManager.gameDyScale = " + GameManager.gameDyScale);
		Debug.LogError ("GameManager.gameScale = " + GameManager.gameScale);

		// Every lookup from here on depends on the scene hierarchy. A path that FindChild cannot
		// resolve returns null, and the .gameObject or GetComponent call after it then throws and
		// ends Awake.
		obstacleObj = transform.FindChild("Obstacle").gameObject;
		birdObj = transform.FindChild("Bird").gameObject;
		backgroundObj = transform.FindChild("Background").gameObject;
		titleObj = transform.parent.FindChild("UI/Title").gameObject;
		selectBirdObj = transform.parent.FindChild("UI/SelectBird").gameObject;
		shopObj = transform.parent.FindChild("UI/Shop").gameObject;
		ingameObj = transform.parent.FindChild("UI/InGame").gameObject;
		resultObj = transform.parent.FindChild("UI/Result").gameObject;
		resultMultiObj = transform.parent.FindChild("UI/Result_Multi").gameObject;
		gameoverObj = transform.parent.FindChild("UI/Gameover").gameObject;
		pauseObj = transform.parent.FindChild("UI/Pause").gameObject;
		selectBirdGroupObj = transform.parent.FindChild("UI/SelectBirdGroup").gameObject;
		countryObj = transform.parent.FindChild("UI/Country").gameObject;
		questObj = transform.parent.FindChild("UI/Quest").gameObject;
		settingObj = transform.parent.FindChild("UI/Setting").gameObject;
		rouletteObj = transform.parent.FindChild("UI/Roulette").gameObject;
		// lobbyObj toggles only the Lobby/Other child; the Lobby component itself sits on
		// UI/Lobby.
		lobbyObj = transform.parent.FindChild("UI/Lobby/Other").gameObject;
		reviewObj = transform.parent.FindChild("UI/Review").gameObject;
		// Writes the review reward amount into the review panel once, since the value is a
		// constant.
		reviewObj.transform.FindChild("Sprite (box)/Sprite (text)/context/Label (num)").GetComponent<UILabel>().text = GameManager.REVIEW_JEWEL_REWARD.ToString();

		// BirdManager Initialize
		birdManager = transform.FindChild("Bird").GetComponent<BirdManager>();
		
		// ObjectManager Initialize
		objectManager = transform.GetComponent<ObjectManager>();

		// UIManager Initialize
		uiManager = transform.parent.FindChild("UI").GetComponent<UIManager>();
		
		// Obstacle Initialize
		obstacle = transform.FindChild("Obstacle").GetComponent<Obstacle>();
		
		// SelectBird Initialize
		selectBird = uiManager.transform.FindChild("SelectBird").GetComponent<SelectBird>();
		shop = uiManager.transform.FindChild("Shop").GetComponent<Shop>();
		
		// Background Initialize
		background = transform.FindChild("Background").GetComponent<Background>();
		
		// Roulette Initialize
		roulette = transform.parent.FindChild("UI/Roulette").GetComponent<Roulette>();
		
		// Lobby Initialize
		lobby = transform.parent.FindChild("UI/Lobby").GetComponent<Lobby>();
		
		// Title Initialize
		title = transform.parent.FindChild("UI/Title").GetComponent<Title>();
		
		// Country Initialize
		country = transform.parent.FindChild("UI/Country").GetComponent<Country>();
		// Country gets its own setup call here, before Start runs any loading.
		country.SetAwake();
		
		// Opening
		opening = transform.FindChild("Opening").GetComponent<Opening>();

		// Fade Initialize
		fade = transform.FindChild("Fade/Sprite (fade)").GetComponent<Fade>();
		
		// Progress Initialize
		GameManager.progress = transform.parent.FindChild("UI/Progress").GetComponent<Progress>();
		
		// init gameProcessor
		GameManager.gameProcessor = this;
		
		// select popup
		selectPopupObj = transform.parent.FindChild("UI/Popup/Select").gameObject;
		// Each popup's label and mark sprite are cached here, so the Set*Popup methods can refill
		// them without searching the hierarchy again.
		selectPopupLabel = selectPopupObj.transform.FindChild("Sprite (box)/Sprite (text)/Label (text)").GetComponent<UILabel>();
		selectPopupMarkSprite = selectPopupObj.transform.FindChild("Sprite (box)/Sprite (text)/Sprite (mark)").GetComponent<UISprite>();
		
		// confirm popup
		confirmPopupObj = transform.parent.FindChild("UI/Popup/Confirm").gameObject;
		confirmPopupLabel = confirmPopupObj.transform.FindChild("Sprite (box)/Sprite (text)/Label (text)").GetComponent<UILabel>();
		confirmPopupMarkSprite = confirmPopupObj.transform.FindChild("Sprite (box)/Sprite (text)/Sprite (mark)").GetComponent<UISprite>();
		
		// confirm popup2
		confirmPopup2Obj = transform.parent.FindChild("UI/Popup/Confirm2").gameObject;
		confirmPopup2Label = confirmPopup2Obj.transform.FindChild("Sprite (box)/Sprite (text)/Label (text)").GetComponent<UILabel>();
		confirmPopup2MarkSprite = confirmPopup2Obj.transform.FindChild("Sprite (box)/Sprite (text)/Sprite (mark)").GetComponent<UISprite>();
		confirmPopup2BirdSprite = confirmPopup2Obj.transform.FindChild("Sprite (box)/Sprite (text)/Sprite (bird)").GetComponent<UISprite>();
		confirmPopup2QuestSprite = confirmPopup2Obj.transform.FindChild("Sprite (box)/Sprite (text)/Sprite (quest)").GetComponent<UISprite>();
		
		// logo
		logoObj = transform.parent.FindChild("UI/Logo").gameObject;
		logoTexture = logoObj.transform.FindChild("Texture").GetComponent<UITexture>();
		logoSprite = logoObj.transform.FindChild("Sprite (fade)").GetComponent<UISprite>();
		
		// Shows the map editor marker on the title screen only when GameManager.isMapEditor is
		// set.
		if (GameManager.isMapEditor) {
			transform.parent.FindChild("UI/Title/Other/Sprite (map_editor)").gameObject.SetActive(true);
		}
		
		Debug.Log("Application.persistentDataPath = " + Application.persistentDataPath);
		Debug.Log("GameManager.gameScale = " + GameManager.gameScale);
	}
	
	/// <summary>
	/// Picks the translation file for the saved language. Every branch uses the same Korean string
	/// table as the key source, and any language not listed falls back to the English file.
	/// </summary>
	public void SetLanguage () {
		StringXmlParser stringXmlParser = new StringXmlParser();
		if (GameData.Instance.save.language == GameLanguage.Korean) {
			stringXmlParser.ParingFildLoad_txtMatchXml("String/string_kr", "String/language_txt_kr");
		} else if (GameData.Instance.save.language == GameLanguage.English) {
			stringXmlParser.ParingFildLoad_txtMatchXml("String/string_kr", "String/language_txt_en");
		} else if (GameData.Instance.save.language == GameLanguage.Chinese) {
			stringXmlParser.ParingFildLoad_txtMatchXml("String/string_kr", "String/language_txt_cn");
		} else if (GameData.Instance.save.language == GameLanguage.Japanese) {
			stringXmlParser.ParingFildLoad_txtMatchXml("String/string_kr", "String/language_txt_jp");
		} else {
			stringXmlParser.ParingFildLoad_txtMatchXml("String/string_kr", "String/language_txt_en");
		}
	}
	
	/// <summary>
	/// Loads every saved section first, because SetLanguage and SetSelectBirdGroup below read the
	/// loaded language and bird group.
	/// </summary>
	void Start () {
		GameData.Instance.save.LoadReview ();
		GameData.Instance.save.LoadSetting ();
		GameData.Instance.save.LoadBirdKind ();
		GameData.Instance.save.LoadPlayData ();
		GameData.Instance.save.LoadHaveBird ();
		GameData.Instance.save.LoadBirdGroup ();
		GameData.Instance.save.LoadCountry ();
		GameData.Instance.save.LoadQuest ();
		GameData.Instance.save.LoadNickname ();
		
		SetLanguage ();
		// Builds the group name text from the saved group now, so popups opened before login can
		// already show it.
		SetSelectBirdGroup (GameData.Instance.save.birdGroup);

		// Fresh bird and quest tables; GoResult, GetBird, BuyBirdResult and the popup code index
		// into them.
		GameManager.setBirdInfo = new SetBirdInfo();
		GameManager.setQuestInfo = new SetQuestInfo();
		
		// Starts offline in single mode; RespLoginSuccess sets isLogin once the server answers.
		GameManager.isLogin = false;
		GameManager.playMode = PlayMode.Single;
		
		GameManager.isLoadStart = true;
		
		// gameState stays Nothing until GoState switches to Logo, which starts the timed logo
		// chain with AfterLogo1 after 0.5 seconds.
		GameManager.gameState = GameState.Nothing;
		GoState (GameState.Logo);
		
		// Local scale tween toward scale one over 0.25 seconds with an overshooting ease;
		// SetConfirmPopup2 sets the popup to half scale before running it.
		confirmPopup2Hash.Add ("islocal", true);
		confirmPopup2Hash.Add ("easeType", iTween.EaseType.easeOutBack);
		confirmPopup2Hash.Add ("scale", Vector3.one);
		confirmPopup2Hash.Add ("time", 0.25f);
		
		playGameSingleCnt = 0;
		playGameMultiCnt = 0;
		
		// Play counter for the interstitial ad threshold starts at zero each launch; GoResult
		// increments it and ShowAdmobMovie resets it.
		GameData.Instance.gamePlay.gamePlayCnt = 0;
		
		// Default local notification text, replaced if PushInfoSuccess returns a message.
		GameData.Instance.basic.gamePushStr = GameUtil.GetTextValue("push_game");
		
		// Both requests answer later through the callbacks below, and startup continues whether
		// they succeed or fail.
		BGProtocol.Instance.SendGameProtocol (GameProtocolSuccess, GameProtocolError);
		BGProtocol.Instance.SendPushInfo (PushInfoSuccess, PushInfoError);
		Immortal<NetworkUtil>.instance.Init ();
		
		// Runs the web view only while the saved flag is still false.
		if (!GameData.Instance.save.isShowWebView) {
			SetWebView ();
		}
	}
	
	/// <summary>
	/// Reads server-tuned numbers into GameData.Basic. A non-numeric value makes int.Parse throw,
	/// and the assignments after the failing one do not run, so those fields keep their earlier
	/// values.
	/// </summary>
	private void GameProtocolSuccess (string json) {
		JSONObject rootJson = new JSONObject (json);
		string returnCoin = rootJson["T_FreeCoin"].str;
		string returnPush = rootJson["T_AccessPush"].str;
		string reviewCoin = rootJson["M_FreeCoin"].str;
		GameData.Basic.FREE_COIN_MIN = int.Parse (returnCoin);
		GameData.Basic.GAMEOVER_PUSH_TIME_MIN = int.Parse (returnPush);
		GameData.Basic.FREE_COIN_REWARD = int.Parse (reviewCoin);
		Debug.LogError ("GameProtocolSuccess (string json) - " + json);
	}
	
	/// <summary>
	/// A failure only logs, and the existing GameData.Basic values stay in use.
	/// </summary>
	private void GameProtocolError (string json) {
		Debug.LogError ("GameProtocolError (string json) - " + json);
	}
	
	/// <summary>
	/// Replaces the notification text that OnApplicationPause and OnApplicationQuit send.
	/// </summary>
	private void PushInfoSuccess (string json) {
		Debug.LogError ("PushInfoSuccess (string json) - " + json);
		JSONObject rootJson = new JSONObject (json);
		string returnMessage = rootJson["accessMessage"].str;
		GameData.Instance.basic.gamePushStr = returnMessage;
	}
	
	/// <summary>
	/// Falls back to the localized default text.
	/// </summary>
	private void PushInfoError (string json) {
		Debug.LogError ("PushInfoError (string json) - " + json);
		GameData.Instance.basic.gamePushStr = GameUtil.GetTextValue("push_game");
	}
	
	/// <summary>
	/// Per-frame work: adds play time during Play, times the two-second wait after a death, and
	/// handles the back key.
	/// </summary>
	void Update () {
		switch (GameManager.gamePlayState) {
		case GamePlayState.Play:
			GameData.Instance.gamePlay.playTime += Time.deltaTime;
			break;
		// After a death, the End state lasts 2 seconds before anything is chosen. Multiplayer
		// revives at once. Single play offers the game-over panel while revivalCnt is below the
		// number of jewel prices: with 3 prices, revivalCnt 0 to 2 shows the panel and 3 goes to
		// results.
		case GamePlayState.End:
			endPlayingTime += Time.deltaTime;
			if (endPlayingTime >= 2.0f) {
				endPlayingTime = 0.0f;
				
				if (GameManager.isMultiPlay) {
					PlayBirdRevival ();
				} else {
					if (GameManager.revivalCnt < GameData.Basic.NeedRevivalJewelNum.Length) {
						GameManager.gamePlayState = GamePlayState.GameOver;
						gameoverObj.SetActive (true);
					} else {
						GameManager.gamePlayState = GamePlayState.Result;
						GoResult ();
					}
				}
			}
			break;
		}

		// back key
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (GameManager.gameState == GameState.Play) {
				if (!GameManager.isShowAd && !GameManager.isMultiPlay) {
					PauseGame ();
				}
			} else if (GameManager.gameState == GameState.Shop) {
				if (shop.popupObj.activeSelf) {
					shop.popupObj.SetActive (false);
				} else if (confirmPopupObj.activeSelf) {
					confirmPopupObj.SetActive (false);
				} else {
					SetSelectPopup (GameUtil.GetTextValue("pause_quit"), PopupKind.Quit);
				}
			} else if (GameManager.gameState == GameState.SelectBird) {
				if (selectPopupObj.activeSelf) {
					selectPopupObj.SetActive (false);
				} else if (confirmPopupObj.activeSelf) {
					confirmPopupObj.SetActive (false);
				} else {
					SetSelectPopup (GameUtil.GetTextValue("pause_quit"), PopupKind.Quit);
				}
			} else {
				SetSelectPopup (GameUtil.GetTextValue("pause_quit"), PopupKind.Quit);
			}
		}
	}

	/// <summary>
	/// Logs one analytics event and, unless isDispatchHit is false, sends the queued hits at once.
	/// </summary>
	public void GoogleAnalyticsLog (string category, string action, string label, int value, bool isDispatchHit = true) {
		googleAnalytics.LogEvent (category, action, label, value);
		if (isDispatchHit) {
			googleAnalytics.DispatchHits();
		}
	}
	
	/// <summary>
	/// Pads the number to three digits for analytics labels: 7 gives "007", 42 gives "042", and 123
	/// or more is left unchanged.
	/// </summary>
	public string GetNumberStr (int num) {
		string str;
		if (num < 10) {
			str = "00" + num;
		} else if (num < 100) {
			str = "0" + num;
		} else {
			str = num.ToString();
		}
		return str;
	}
	
	/// <summary>
	/// Roulette music follows the sound-effect setting and every other track follows the music
	/// setting; when the relevant setting is off, nothing changes. A request for the track already
	/// playing is ignored, so calling this each time a screen opens does not restart the music.
	/// </summary>
	public void PlayBgmSound (SoundKind soundKind) {
		if (soundKind == SoundKind.RouletteBgm) {
			if (!GameData.Instance.save.isPlaySoundEffect) {
				return;
			}
		} else {
			if (!GameData.Instance.save.isPlayBgm) {
				return;
			}
		}

		if (audio.isPlaying && beforeSoundKind == soundKind) {
			return;
		}
		// Stops the current track before swapping the clip, and turns looping on for whichever
		// track starts.
		audio.Stop ();
		
		if (soundKind == SoundKind.TitleBgm) {
			audio.clip = titleAudioClip;
		} else if (soundKind == SoundKind.GameBgm) {
			audio.clip = playAudioClip;
		} else if (soundKind == SoundKind.BonusStageBgm) {
			audio.clip = bonusStageAudioClip;
		} else if (soundKind == SoundKind.RouletteBgm) {
			audio.clip = rouletteAudioClip;
		}
		beforeSoundKind = soundKind;
		
		audio.loop = true;
		audio.Play ();
	}
	
	public void PauseBgm () {
		if (audio.isPlaying) {
			audio.Pause ();
		}
	}
	
	/// <summary>
	/// Resumes whatever clip is loaded, gated by the same setting PlayBgmSound used for
	/// beforeSoundKind. After StopBgm the clip is null, so there is nothing to play.
	/// </summary>
	public void ResumeBgm () {
		if (beforeSoundKind == SoundKind.RouletteBgm) {
			if (!GameData.Instance.save.isPlaySoundEffect) {
				return;
			}
		} else {
			if (!GameData.Instance.save.isPlayBgm) {
				return;
			}
		}
		audio.Play ();
	}
	
	/// <summary>
	/// Clearing the clip makes the next PlayBgmSound start from the beginning, even for the same
	/// kind, because isPlaying is then false.
	/// </summary>
	public void StopBgm () {
		if (audio.isPlaying) {
			audio.Stop ();
			audio.clip = null;
		}
	}
	
	/// <summary>
	/// Plays a one-shot effect over the music on the same audio source, but only when effects are
	/// enabled. Kinds with no case below leave the clip null and play nothing.
	/// </summary>
	public void PlaySound (SoundKind soundKind) {
		if (!GameData.Instance.save.isPlaySoundEffect) {
			return;
		}
		
		AudioClip audioClip = null;
		switch (soundKind) {
		case SoundKind.Button:
			audioClip = buttonAudioClip;
			break;
		case SoundKind.Booster:
			audioClip = boosterAudioClip;
			break;
		case SoundKind.GetItem:
			audioClip = getItemAudioClip;
			break;
		case SoundKind.Die:
			audioClip = dieAudioClip;
			break;
		case SoundKind.Infect:
			audioClip = infectAudioClip;
			break;
		case SoundKind.Jump:
			audioClip = jumpAudioClip;
			break;
		case SoundKind.StartLine:
			audioClip = startLineAudioClip;
			break;
		case SoundKind.BuildingExplosion:
			audioClip = buildingExplosionAudioClip;
			break;
		case SoundKind.CureOpening:
			audioClip = cureOpeningAudioClip;
			break;
		case SoundKind.QuestClear:
			audioClip = questClearAudioClip;
			break;
		case SoundKind.BestScore:
			audioClip = bestScoreAudioClip;
			break;
		case SoundKind.GetItemLife:
			audioClip = getItemLifeAudioClip;
			break;
		case SoundKind.ItemNotice:
			audioClip = itemNoticeAudioClip;
			break;
		case SoundKind.GetItemAll:
			audioClip = getItemAllAudioClip;
			break;
		case SoundKind.Revival:
			audioClip = revivalAudioClip;
			break;
		}
		
		if (audioClip != null) {
			audio.PlayOneShot (audioClip);
			// The booster sound re-arms itself after one clip length through PlaySoundBooster, so
			// it loops while boosting continues.
			if (soundKind == SoundKind.Booster) {
				Invoke ("PlaySoundBooster", boosterAudioClip.length);
			}
		}
	}
	
	/// <summary>
	/// Repeats the booster sound only while the run is in Play and the bird is still boosting.
	/// Otherwise the loop ends, and ResumeGame can start it again.
	/// </summary>
	private void PlaySoundBooster () {
		if (GameManager.gamePlayState == GamePlayState.Play) {
			if (birdManager.nowBoosting) {
				PlaySound (SoundKind.Booster);
			}
		}
	}
	
	/// <summary>
	/// True if any newly received cure or infect bird is still flagged for notice.
	/// </summary>
	public bool IsNoticeBird () {
		if (IsNoticeCureBird()) {
			return true;
		}
		if (IsNoticeInfectBird()) {
			return true;
		}
		return false;
	}

	public bool IsNoticeCureBird () {
		for (int i = 0; i < Const.CureBirdNum; i++) {
			if (GameData.Instance.save.noticeGetCureBird[i] == true) {
				return true;
			}
		}
		return false;
	}
	public bool IsNoticeInfectBird () {
		for (int i = 0; i < Const.InfectBirdNum; i++) {
			if (GameData.Instance.save.noticeGetInfectBird[i] == true) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// True if some quest is cleared but its reward has not been collected yet.
	/// </summary>
	public bool IsNoticeQuest () {
		for (int i = 0; i < GameManager.TOTAL_QUEST; i++) {
			if (GameManager.setQuestInfo.questInfo[i].isClear && !GameManager.setQuestInfo.questInfo[i].isGetReward) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Runs 4.5 seconds after AfterLogo1.
	/// </summary>
	private void InitAdmob() {
		Immortal<AdMobManager>.instance.Init();
	}
	
	/// <summary>
	/// Runs once, 2 seconds after AfterLogo1, and makes no retry if the network is not connected
	/// then. GoMultiplay initializes again later when the user is not authenticated.
	/// </summary>
	private void LoginGameCenter() {
		if (Immortal<NetworkUtil>.instance.netState == NetworkUtil.NetworkState.Connecting) {
			GameCenterSingleton.Instance.Initialize();
		}
	}
	
	/// <summary>
	/// Set once ad initialization has been started, so ReCheckInitUnityAds does not start it again.
	/// </summary>
	private bool isUnityAdsInit;
	private int unityAdsRepeatCnt;
	/// <summary>
	/// Called every 1.5 seconds from AfterLogo1. The first tick with a connection initializes ads
	/// and stops the repeat. After 5 ticks without one, about 7.5 seconds, it gives up and leaves
	/// later attempts to ReCheckInitUnityAds.
	/// </summary>
	private void InitUnityAds () {
		if (Immortal<NetworkUtil>.instance.netState == NetworkUtil.NetworkState.Connecting) {
			isUnityAdsInit = true;
			Immortal<UnityAdsManager>.instance.Init();
			CancelInvoke ("InitUnityAds");
		} else {
			unityAdsRepeatCnt++;
			if (unityAdsRepeatCnt >= 5) {
				CancelInvoke ("InitUnityAds");
			}
		}
	}
	
	/// <summary>
	/// Gives each title visit one more chance to initialize ads if the startup attempts gave up. It
	/// does nothing while the repeating attempt is still scheduled.
	/// </summary>
	private void ReCheckInitUnityAds () {
		if (!isUnityAdsInit && !IsInvoking ("InitUnityAds")) {
			if (Immortal<NetworkUtil>.instance.netState == NetworkUtil.NetworkState.Connecting) {
				isUnityAdsInit = true;
				Immortal<UnityAdsManager>.instance.Init ();
			}
		}
	}
	
	/// <summary>
	/// Central screen switch. It sets gameState, resets the shop tab to jewels, and for most states
	/// sets every panel's visibility so only that screen's objects show. Logo and Opening show only
	/// their own object and leave the other panels as they are.
	/// </summary>
	void GoState (GameState gameState) {
		// unload unused asset
		if (gameState == GameState.Title) {
			Resources.UnloadUnusedAssets();
		}
		
		GameManager.gameState = gameState;
		GameManager.selectTapShopKind = TapShopKind.Jewel;
		switch (gameState) {
		case GameState.Logo:
			logoObj.SetActive (true);
			Invoke ("AfterLogo1", 0.5f);
			break;
		// Title also clears the play state, refreshes the quest and game info, starts the title
		// music and sets up the bird.
		case GameState.Title:
			GameManager.isPopupShop = false;
			GameManager.gamePlayState = GamePlayState.Nothing;
			logoObj.SetActive (false);
			
			obstacleObj.SetActive (false);
			birdObj.SetActive (true);
			titleObj.SetActive (true);
			selectBirdObj.SetActive (false);
			ingameObj.SetActive (false);
			resultObj.SetActive (false);
			resultMultiObj.SetActive (false);
			gameoverObj.SetActive (false);
			pauseObj.SetActive (false);
			countryObj.SetActive (false);
			questObj.SetActive (false);
			settingObj.SetActive (false);
			shopObj.SetActive (false);
			rouletteObj.SetActive (false);
			lobbyObj.SetActive (false);
			reviewObj.SetActive (false);
			selectPopupObj.SetActive (false);
			confirmPopupObj.SetActive (false);
			confirmPopup2Obj.SetActive (false);
			
			GameManager.setQuestInfo.Set ();

			title.ShowGameInfo();
			
			PlayBgmSound (SoundKind.TitleBgm);
			
			// A player without a group is asked to pick one after a one-second delay; otherwise
			// the bird faces right for Cure and left for Infect.
			if (GameData.Instance.save.birdGroup == BirdGroup.Nothing) {
				StartCoroutine (GameBirdGroupPopup());
			} else {
				if (GameData.Instance.save.birdGroup == BirdGroup.Cure) {
					GameManager.birdDirection = BirdDirection.Right;
				} else {
					GameManager.birdDirection = BirdDirection.Left;
				}
				selectBirdGroupObj.SetActive (false);
			}
			birdManager.Init ();

			// The review offer is checked only on the first title visit of the session, one second
			// later.
			if (!isCheckShowReviewPopup) {
				isCheckShowReviewPopup = true;
				Invoke ("CheckReview", 1.0f);
			}

			CheckFreeCoin ();
			ReCheckInitUnityAds ();
			
			// Returning to the title always ends multiplayer; a rematch request set by ReMultiPlay
			// reopens the lobby at once.
			GameManager.isMultiPlay = false;
			if (GameManager.isReMultiPlay) {
				GameManager.isReMultiPlay = false;
				GoMultiplay();
			}
			break;
		case GameState.SelectBird:
			birdManager.DisableSmog ();
			obstacleObj.SetActive (false);
			birdObj.SetActive (false);
			titleObj.SetActive (false);
			selectBirdObj.SetActive (true);
			ingameObj.SetActive (false);
			resultObj.SetActive (false);
			resultMultiObj.SetActive (false);
			gameoverObj.SetActive (false);
			pauseObj.SetActive (false);
			countryObj.SetActive (false);
			questObj.SetActive (false);
			settingObj.SetActive (false);
			shopObj.SetActive (false);
			rouletteObj.SetActive (false);
			lobbyObj.SetActive (false);
			reviewObj.SetActive (false);
			selectPopupObj.SetActive (false);
			confirmPopupObj.SetActive (false);
			confirmPopup2Obj.SetActive (false);
			break;
		case GameState.SelectCountry:
			birdManager.DisableSmog ();
			obstacleObj.SetActive (false);
			birdObj.SetActive (false);
			titleObj.SetActive (false);
			selectBirdObj.SetActive (false);
			ingameObj.SetActive (false);
			resultObj.SetActive (false);
			resultMultiObj.SetActive (false);
			gameoverObj.SetActive (false);
			pauseObj.SetActive (false);
			countryObj.SetActive (true);
			questObj.SetActive (false);
			settingObj.SetActive (false);
			shopObj.SetActive (false);
			rouletteObj.SetActive (false);
			lobbyObj.SetActive (false);
			reviewObj.SetActive (false);
			selectPopupObj.SetActive (false);
			confirmPopupObj.SetActive (false);
			confirmPopup2Obj.SetActive (false);
			break;
		// Quest, Setting and Shop leave selectBirdObj alone. They are entered only from the title
		// screen, where that panel is already off.
		case GameState.Quest:
			birdManager.DisableSmog ();
			obstacleObj.SetActive (false);
			birdObj.SetActive (false);
			titleObj.SetActive (false);
			ingameObj.SetActive (false);
			resultObj.SetActive (false);
			resultMultiObj.SetActive (false);
			gameoverObj.SetActive (false);
			pauseObj.SetActive (false);
			countryObj.SetActive (false);
			questObj.SetActive (true);
			settingObj.SetActive (false);
			shopObj.SetActive (false);
			rouletteObj.SetActive (false);
			lobbyObj.SetActive (false);
			reviewObj.SetActive (false);
			selectPopupObj.SetActive (false);
			confirmPopupObj.SetActive (false);
			confirmPopup2Obj.SetActive (false);
			break;
		case GameState.Setting:
			birdManager.DisableSmog ();
			obstacleObj.SetActive (false);
			birdObj.SetActive (false);
			titleObj.SetActive (false);
			ingameObj.SetActive (false);
			resultObj.SetActive (false);
			resultMultiObj.SetActive (false);
			gameoverObj.SetActive (false);
			pauseObj.SetActive (false);
			countryObj.SetActive (false);
			questObj.SetActive (false);
			settingObj.SetActive (true);
			shopObj.SetActive (false);
			rouletteObj.SetActive (false);
			lobbyObj.SetActive (false);
			reviewObj.SetActive (false);
			selectPopupObj.SetActive (false);
			confirmPopupObj.SetActive (false);
			confirmPopup2Obj.SetActive (false);
			break;
		case GameState.Shop:
			birdManager.DisableSmog ();
			obstacleObj.SetActive (false);
			birdObj.SetActive (false);
			titleObj.SetActive (false);
			ingameObj.SetActive (false);
			resultObj.SetActive (false);
			resultMultiObj.SetActive (false);
			gameoverObj.SetActive (false);
			pauseObj.SetActive (false);
			countryObj.SetActive (false);
			questObj.SetActive (false);
			settingObj.SetActive (false);
			shopObj.SetActive (true);
			rouletteObj.SetActive (false);
			lobbyObj.SetActive (false);
			reviewObj.SetActive (false);
			selectPopupObj.SetActive (false);
			confirmPopupObj.SetActive (false);
			confirmPopup2Obj.SetActive (false);
			// Shop contents are rebuilt on each visit.
			shop.InitShop();
			break;
		case GameState.Opening:
			birdManager.DisableSmog ();
			opening.gameObject.SetActive (true);
			opening.Init ();
			break;
		// Play shows the field, the bird and the HUD, then InitGame resets the run stats and the
		// subsystems.
		case GameState.Play:
			birdManager.DisableSmog ();
			obstacleObj.SetActive (true);
			birdObj.SetActive (true);
			titleObj.SetActive (false);
			selectBirdObj.SetActive (false);
			ingameObj.SetActive (true);
			resultObj.SetActive (false);
			resultMultiObj.SetActive (false);
			gameoverObj.SetActive (false);
			pauseObj.SetActive (false);
			countryObj.SetActive (false);
			questObj.SetActive (false);
			settingObj.SetActive (false);
			shopObj.SetActive (false);
			rouletteObj.SetActive (false);
			lobbyObj.SetActive (false);
			reviewObj.SetActive (false);
			selectPopupObj.SetActive (false);
			confirmPopupObj.SetActive (false);
			confirmPopup2Obj.SetActive (false);
			InitGame ();
			break;
		}
	}
	
	/// <summary>
	/// Enters Play and puts the bird in its pre-opening pose; PlayGame then starts the opening.
	/// </summary>
	public void SetGame () {
		GoState (GameState.Play);
		birdManager.ReadyOpening ();
	}
	
	public void PlayGame () {
		birdManager.StartOpening ();
	}

	/// <summary>
	/// Shows the group chooser over whatever is on screen. Only gameState changes, and no panel is
	/// hidden.
	/// </summary>
	private void GoSelectBirdGroup () {
		selectBirdGroupObj.SetActive (true);
		selectBirdGroupObj.GetComponent<SelectBirdGroup>().SetCancelButton();
		GameManager.gameState = GameState.SelectBirdGroup;
	}
	
	IEnumerator GameBirdGroupPopup () {
		yield return new WaitForSeconds (1.0f);
		GoSelectBirdGroup ();
	}
	
	/// <summary>
	/// Blocks GoStartGame for one second, after which ResetDelayButton clears the flag.
	/// </summary>
	void SetDelayButton () {
		isDelayButton = true;
		Invoke ("ResetDelayButton", 1.0f);
	}
	
	void ResetDelayButton () {
		isDelayButton = false;
	}
	
	void FreeCoinButton () {
	}

	/// <summary>
	/// Each pause-menu action hides the pause menu and asks for confirmation; a cancel in
	/// SelectPopupButton shows the pause menu again.
	/// </summary>
	private void GoNewGame () {
		pauseObj.SetActive (false);
		SetSelectPopup (GameUtil.GetTextValue("pause_new_game"), PopupKind.NewGame);
	}

	private void GoHome () {
		pauseObj.SetActive (false);
		SetSelectPopup (GameUtil.GetTextValue("pause_go_home"), PopupKind.GoHome);
	}

	/// <summary>
	/// Opens the game's social page only with a connection; without one, a general error popup
	/// appears instead.
	/// </summary>
	public void GoFacebook () {
		if (Immortal<NetworkUtil>.instance.netState != NetworkUtil.NetworkState.Connecting) {
			SetConfirmPopup (GameUtil.GetTextValue("unity_ads_network_error"), PopupKind.General);
			return;
		}
		GoogleAnalyticsLog ("PlayGame", "Setup", "SFacebook", 1, true);
		string url = "https://www.facebook.com/example-game-page";
		Application.OpenURL (url);
	}

	/// <summary>
	/// The leaderboard and achievement screens both need a connection, and each logs its own
	/// analytics label first.
	/// </summary>
	private void GoRanking () {
		PlaySound (SoundKind.Button);
		if (Immortal<NetworkUtil>.instance.netState != NetworkUtil.NetworkState.Connecting) {
			SetConfirmPopup (GameUtil.GetTextValue("buy_network_error"), PopupKind.General);
			return;
		}
		GoogleAnalyticsLog ("PlayGame", "Main", "Mlboard", 1, true);
		GameCenterSingleton.Instance.ShowLeaderboardUI();
	}
	
	private void GoAchievement () {
		PlaySound (SoundKind.Button);
		if (Immortal<NetworkUtil>.instance.netState != NetworkUtil.NetworkState.Connecting) {
			SetConfirmPopup (GameUtil.GetTextValue("buy_network_error"), PopupKind.General);
			return;
		}
		GoogleAnalyticsLog ("PlayGame", "Main", "MAM", 1, true);
		GameCenterSingleton.Instance.ShowAchievementUI();
	}
	
	/// <summary>
	/// Debounced entry from the start button. The NewGame path in SelectPopupButton calls
	/// GoStartGame_1 directly and skips the delay.
	/// </summary>
	public void GoStartGame () {
		if (isDelayButton) {
			return;
		}
		SetDelayButton ();
		GoStartGame_1 (false);
	}
	
	/// <summary>
	/// Multiplayer always plays as Cure. The player's own group is kept in beforeBirdGroup and put
	/// back by GoTitleFromResult or ReMultiPlay.
	/// </summary>
	public void GoStartGameMultiPlay () {
		Debug.LogError ("GoStartGameMultiPlay ()");
		lobbyObj.SetActive (false);
		GameData.Instance.save.beforeBirdGroup = GameData.Instance.save.birdGroup;
		GameData.Instance.save.birdGroup = BirdGroup.Cure;
		GoStartGame_1(true);
	}
	
	/// <summary>
	/// Starts a run by asking the server for a game number. Both the success and the error callback
	/// enter Opening, so a run starts offline too.
	/// </summary>
	public void GoStartGame_1 (bool isMultiplay = false) {
		Debug.LogWarning ("GoStartGame_1()");
		
		// isMultiPlay is set before any early return, so it reflects the latest request even when
		// no run starts.
		GameManager.isMultiPlay = isMultiplay;
		
		if (GameData.Instance.save.birdGroup == BirdGroup.Nothing) {
			return;
		}
		
		if (GameManager.gameState == GameState.Title) {
			if (!isMultiplay) {
				if (GameData.Instance.save.birdGroup == BirdGroup.Cure) {
					GoogleAnalyticsLog ("PlayGame", "Main", "MSTPlay", 1, true);
				} else {
					GoogleAnalyticsLog ("PlayGame", "Main", "MSIPlay", 1, true);
				}
			} else {
				GoogleAnalyticsLog ("PlayGame", "Main", "Qmplay", 1, true);
			}
		} else if (GameManager.gameState == GameState.Play && 
		           GameManager.gamePlayState == GamePlayState.Pause && 
		           beforeGamePlayState == GamePlayState.BonusStage) {
			// A paused bonus stage is ended before the new run starts.
			objectManager.EndBonusStage ();
		}
	
		// In network mode a run needs time left on the city countdown.
		if (GameManager.playMode == PlayMode.Network && GameData.Instance.gamePlay.remainMultiGameCnt <= 0) {
			return;
		}
		
		// Ignores further starts while the opening is already playing.
		if (GameManager.gameState == GameState.Opening) {
			return;
		}
		
		// From the bird screen, the group chosen in the grid becomes the saved group for the run.
		if (GameManager.gameState == GameState.SelectBird) {
			if (BirdKindGrid.selectBirdGroup == BirdGroup.Cure) {
				GameData.Instance.save.birdGroup = BirdGroup.Cure;
			} else {
				GameData.Instance.save.birdGroup = BirdGroup.Infect;
			}
		}
		
		GameManager.gameProcessor.PlaySound (SoundKind.Button);
		
		// Multiplayer first fetches the city ids when either is still 0, then starts through
		// RespCountryInfoSuccess. Without a login, RespStartGameError runs at once.
		if (GameManager.isLogin) {
			if (GameManager.playMode == PlayMode.Single) {
				BGProtocol.Instance.ReqSingleGameStart (RespStartGameSuccess, RespStartGameError);
			}  else {
				if (GameData.Instance.multi.gpr_no == 0 || GameData.Instance.multi.gr_no == 0) {
					BGProtocol.Instance.ReqGetCityInfo ("0", RespCountryInfoSuccess);
				} else {
					BGProtocol.Instance.ReqMultiGameStart (RespStartGameSuccess, RespStartGameError);
				}
			}
		} else {
			RespStartGameError (string.Empty);
		}
	}
	
	/// <summary>
	/// Stores the city ids and continues the multiplayer start. A non-numeric id makes int.Parse
	/// throw, and then the run does not start.
	/// </summary>
	private void RespCountryInfoSuccess (string json) {
		JSONObject rootJson = new JSONObject (json);
		GameData.Instance.multi.gr_no = int.Parse (rootJson["gr_no"].str);
		GameData.Instance.multi.gpr_no = int.Parse (rootJson["gpr_no"].str);
		
		Debug.LogWarning ("gr_no = " + GameData.Instance.multi.gr_no);
		Debug.LogWarning ("gpr_no = " + GameData.Instance.multi.gpr_no);
		
		BGProtocol.Instance.ReqMultiGameStart (RespStartGameSuccess, RespStartGameError);
	}
	
	/// <summary>
	/// The server game number comes from the lgNo field; the error callback sets -1 instead to mark
	/// a run without one.
	/// </summary>
	private void RespStartGameSuccess (string json) {
		JSONObject rootJson = new JSONObject (json);
		GameData.Instance.multi.gp_no = (int)rootJson["lgNo"].ln;
		GoState (GameState.Opening);
		Debug.Log ("RespStartGameSuccess(string json)");
		Debug.Log ("GameData.Instance.multi.gp_no = " + GameData.Instance.multi.gp_no);
	}
	
	private void RespStartGameError (string json) {
		GameData.Instance.multi.gp_no = -1;
		GoState (GameState.Opening);
		Debug.Log ("RespStartGameError(string json)");
	}
	
	private void GoMapEditor () {
		Application.LoadLevel ("MapEditor");
	}

	/// <summary>
	/// Wipes PlayerPrefs, then reloads each section so the in-memory data matches the empty store.
	/// Review and setting data are not reloaded here.
	/// </summary>
	private void SaveDataClear () {
		PlayerPrefs.DeleteAll ();
		GameData.Instance.save.LoadBirdKind ();
		GameData.Instance.save.LoadPlayData ();
		GameData.Instance.save.LoadHaveBird ();
		GameData.Instance.save.LoadBirdGroup ();
		GameData.Instance.save.LoadCountry ();
		GameData.Instance.save.LoadQuest ();
		GameData.Instance.save.LoadNickname ();
		isClearData = true;
	}
	
	// after play game
	enum AfterAdmobMoiveKind { Home, StartGame };
	/// <summary>
	/// Where to go once the interstitial ad chain ends: the title or a new run.
	/// </summary>
	private AfterAdmobMoiveKind afterAdmob;
	/// <summary>
	/// After a single-player result, once gamePlayCnt reaches the ad threshold, an interstitial
	/// plays first and AfterAdmobMovie2 goes home later. Otherwise it goes home at once and logs an
	/// analytics label for the group.
	/// </summary>
	private void GoHomeByMenu2 () {
		PlaySound (SoundKind.Button);
		
		if (!GameManager.isMultiPlay && GameData.Instance.gamePlay.gamePlayCnt >= GameData.Basic.ADMOB_MOVIEW_SHOW_NUM) {
			ShowAdmobMovie (AfterAdmobMoiveKind.Home);
		} else {
			if (GameData.Instance.save.birdGroup == BirdGroup.Cure) {
				GoogleAnalyticsLog ("PlayGame", "Result", "TRhome", 1, true);
			} else {
				GoogleAnalyticsLog ("PlayGame", "Result", "IRhome", 1, true);
			}
			GoTitleFromResult ();
		}
	}
	
	/// <summary>
	/// Same ad gating as GoHomeByMenu2, but it ends in GoStartGame instead of the title.
	/// </summary>
	private void GoStartGameByMenu2 () {
		if (!GameManager.isMultiPlay && GameData.Instance.gamePlay.gamePlayCnt >= GameData.Basic.ADMOB_MOVIEW_SHOW_NUM) {
			ShowAdmobMovie (AfterAdmobMoiveKind.StartGame);
		} else {
			if (GameData.Instance.save.birdGroup == BirdGroup.Cure) {
				GoogleAnalyticsLog ("PlayGame", "Result", "TRreplay", 1, true);
			} else {
				GoogleAnalyticsLog ("PlayGame", "Result", "IRreplay", 1, true);
			}
			GoStartGame ();
		}
	}
	
	/// <summary>
	/// Acts only when isShowObj is true: it leaves the room, clears the lobby users and reopens the
	/// lobby. Any exception is swallowed, so a failed leave does not stop the caller.
	/// </summary>
	private void ResetMultiplay (bool isShowObj) {
		if (isShowObj) {
			try {
				GameCenterSingleton.Instance.LeaveRoom ();
				lobby.selectMultiKind = Lobby.MultiKind.Nothing;
				GameManager.gameProcessor.lobby.LeaveUserAll ();
				GameManager.gameProcessor.lobby.Init (isShowObj);
			} catch (Exception) {
				
			}
		}
	}

	/// <summary>
	/// Restores the player's own group if the run was multiplayer. ResetMultiplay(false) does
	/// nothing, so the lobby is left as it is.
	/// </summary>
	public void GoTitleFromResult () {
		if (GameManager.isMultiPlay) {
			GameData.Instance.save.birdGroup = GameData.Instance.save.beforeBirdGroup;
		}
		GameManager.isMultiPlay = false;
		ResetMultiplay(false);
		GoTitle ();
	}
	
	/// <summary>
	/// Rematch path: restores the group, resets and reopens the lobby, and sets isReMultiPlay so
	/// the Title state calls GoMultiplay.
	/// </summary>
	void ReMultiPlay () {
		GameData.Instance.save.birdGroup = GameData.Instance.save.beforeBirdGroup;
		ResetMultiplay (true);
		
		GameManager.isReMultiPlay = true;
		GoTitle ();
	}
	
	/// <summary>
	/// The button sound is skipped during startup, in the Nothing and Logo states. A paused bonus
	/// stage is ended before switching.
	/// </summary>
	public void GoTitle () {
		background.SetActiveUpDown (false);
		if (GameManager.gameState != GameState.Nothing && GameManager.gameState != GameState.Logo) {
			GameManager.gameProcessor.PlaySound (SoundKind.Button);
		}
		
		if (GameManager.gameState == GameState.Play && 
			GameManager.gamePlayState == GamePlayState.Pause && 
			beforeGamePlayState == GamePlayState.BonusStage) {
			objectManager.EndBonusStage ();
		}
		
		GoState (GameState.Title);
	}
	
	/// <summary>
	/// Login reply: stores the user ids and nickname and saves the bird reset time. It adopts the
	/// server's group only when none is saved locally and the field is present ("1" means Cure,
	/// anything else Infect). Then it asks for the owned birds and opens the title.
	/// </summary>
	private void RespLoginSuccess (string json) {
		JSONObject rootJson = new JSONObject (json);
		GameData.Instance.multi.uidx = rootJson["u_no"].str;
		GameData.Instance.multi.rnd = rootJson["u_rndkey"].str;
		GameData.Instance.save.nickname = rootJson["u_nickname"].str;
		
		// bird_kind_reset_time
		string endTime = rootJson["infection_hour"].str;
		GameData.Instance.save.SaveBirdKindResetTime (endTime);

		if (rootJson["ud_infection"] != null && rootJson["ud_infection"].type != JSONObject.Type.NULL) {
			if (GameData.Instance.save.birdGroup == BirdGroup.Nothing) {
				GameData.Instance.save.birdGroup = (rootJson["ud_infection"].str == "1") ? BirdGroup.Cure : BirdGroup.Infect;
				SetSelectBirdGroup (GameData.Instance.save.birdGroup);
			}
		}
		
		GameData.Instance.save.SaveNickname ();
		GameManager.isLogin = true;
		BGProtocol.Instance.ReqHaveMyBirdInfo (RespHaveMyBirdInfoSuccess);
		GoState (GameState.Title);
		Debug.Log ("login success");
	}
	
	/// <summary>
	/// Merges server-owned birds into the save. Server numbers start at 1, so an entry with no "3"
	/// and group "2" sets haveInfectBird[2]. Only true flags are copied, so a bird owned locally is
	/// never removed here.
	/// </summary>
	private void RespHaveMyBirdInfoSuccess (string json) {
		JSONObject rootJson = new JSONObject(json);
		if (rootJson["own_bird"] != null && rootJson["own_bird"].type != JSONObject.Type.NULL) {
			JSONObject rootBird = rootJson["own_bird"];
			foreach (JSONObject json2 in rootBird.list) {
				int birdNum = int.Parse (json2["no"].str) - 1;
				BirdGroup bGroup = (json2["group"].str == "1") ? BirdGroup.Cure : BirdGroup.Infect;
				if (bGroup == BirdGroup.Cure) {
					GameData.Instance.multi.haveCureBird[birdNum] = true;
				} else {
					GameData.Instance.multi.haveInfectBird[birdNum] = true;
				}
				Debug.Log ("have bGroup = " + bGroup + ", birdNum = " + birdNum);
			}
		}
		
		for (int i = 0; i < Const.CureBirdNum; i++) {
			if (GameData.Instance.multi.haveCureBird[i]) {
				GameData.Instance.save.haveCureBird[i] = GameData.Instance.multi.haveCureBird[i];
			}
		}

		for (int i = 0; i < Const.InfectBirdNum; i++) {
			if (GameData.Instance.multi.haveInfectBird[i]) {
				GameData.Instance.save.haveInfectBird[i] = GameData.Instance.multi.haveInfectBird[i];
			}
		}
	}
	
	private void RespSelectBirdSuccess (string json) {
		Debug.Log ("RespSelectBirdSuccess_GameProcessor ()");
	}
	
	/// <summary>
	/// A failed login still reaches the title, offline, and zeroes the multiplayer countdown so
	/// network runs stay locked.
	/// </summary>
	private void RespLoginError (string json) {
		GameManager.isLogin = false;
		GoState (GameState.Title);
		RespCheckAvailableChangeCityError (string.Empty);
		Debug.Log ("login error");
	}
	
	public void CheckAvailableChangeCity () {
		BGProtocol.Instance.ReqCheckAvailableChangeCity (RespCheckAvailableChangeCitySuccess, RespCheckAvailableChangeCityError);
	}
	
	/// <summary>
	/// The time field starts a countdown that RefreshRemainTimeCity lowers once a second. A
	/// countdown already running is cancelled first, so two never decrement together.
	/// </summary>
	private void RespCheckAvailableChangeCitySuccess (string json) {
		Debug.LogWarning ("RespCheckAvailableChangeCitySuccess_1");
		JSONObject rootJson = new JSONObject (json);
		GameData.Instance.gamePlay.remainMultiGameCnt = (int)rootJson["time"].ln;
		
		if (IsInvoking ("RefreshRemainTimeCity")) {
			CancelInvoke ("RefreshRemainTimeCity");
		}
		if (GameData.Instance.gamePlay.remainMultiGameCnt > 0) {
			// With a zero first delay, the first decrement happens at once: a value of 3 becomes 2
			// now, 1 after one second and 0 after two seconds.
			InvokeRepeating ("RefreshRemainTimeCity", 0.0f, 1.0f);
			if (GameManager.gameState == GameState.SelectCountry) {
				country.SetCitySelect ();
			}
		}
		Debug.LogWarning ("RespCheckAvailableChangeCitySuccess - remainMultiGameCnt = " + GameData.Instance.gamePlay.remainMultiGameCnt);
	}
	
	private void RespCheckAvailableChangeCityError (string json) {
		GameData.Instance.gamePlay.remainMultiGameCnt = 0;
		Debug.LogWarning ("RespRemainSecondCityError");
	}
	
	/// <summary>
	/// At zero the value is clamped, the title or country screen refreshes whether a network run
	/// can start, and the countdown stops.
	/// </summary>
	private void RefreshRemainTimeCity () {
		GameData.Instance.gamePlay.remainMultiGameCnt--;
		if (GameData.Instance.gamePlay.remainMultiGameCnt <= 0) {
			GameData.Instance.gamePlay.remainMultiGameCnt = 0;
			if (GameManager.gameState == GameState.Title) {
				title.CheckMultiGameStart ();
			} else if (GameManager.gameState == GameState.SelectCountry) {
				country.SetCitySelect ();
			}
			CancelInvoke ("RefreshRemainTimeCity");
		}
	}
	
	/// <summary>
	/// Bird selection, settings and quests open only from the title screen, and only once a group
	/// has been chosen.
	/// </summary>
	private void GoSelectBird () {
		if (GameData.Instance.save.birdGroup == BirdGroup.Nothing) {
			return;
		}
		
		if (GameManager.gameState != GameState.Title) {
			return;
		}
		GameManager.gameProcessor.PlaySound (SoundKind.Button);
		GoState (GameState.SelectBird);
	}
	
	private void GoSetting () {
		if (GameData.Instance.save.birdGroup == BirdGroup.Nothing) {
			return;
		}
		
		if (GameManager.gameState != GameState.Title) {
			return;
		}
		GameManager.gameProcessor.PlaySound (SoundKind.Button);
		GoState (GameState.Setting);
	}
	
	/// <summary>
	/// Initializes Game Center when the user is not authenticated, then opens the lobby without
	/// waiting for the result.
	/// </summary>
	private void GoMultiplay () {
		if (!GameCenterSingleton.Instance.IsUserAuthenticated()) {
			GameCenterSingleton.Instance.Initialize();
		}
		MultiplayGame ();
	}
	
	private void MultiplayGame () {
		lobby.selectMultiKind = Lobby.MultiKind.Nothing;
		lobby.Init (true);
	}
	
	/// <summary>
	/// Requests the address of other games and opens it from the reply. The analytics label depends
	/// on whether the title or the result screen called it.
	/// </summary>
	private void GoMoreGame () {
		PlaySound (SoundKind.Button);
		if (Immortal<NetworkUtil>.instance.netState != NetworkUtil.NetworkState.Connecting) {
			SetConfirmPopup (GameUtil.GetTextValue("unity_ads_network_error"), PopupKind.General);
			return;
		}
		
		BGProtocol.Instance.SendMoreGame (MoreGameSuccess, MoreGameError);
		
		if (GameManager.gameState == GameState.Title) {
			GoogleAnalyticsLog ("PlayGame", "Main", "Mgame", 1, true);
		} else {
			
			if (GameData.Instance.save.birdGroup == BirdGroup.Cure) {
				GoogleAnalyticsLog ("PlayGame", "Result", "TRmoregame", 1, true);
			} else {
				GoogleAnalyticsLog ("PlayGame", "Result", "IRmoregame", 1, true);
			}
		}
		
	}

	private void MoreGameSuccess (string json) {
		JSONObject rootJson = new JSONObject (json);
		string url = rootJson["url"].str;
		Application.OpenURL (url);
	}
	
	private void MoreGameError (string json) {
		SetConfirmPopup (GameUtil.GetTextValue("unity_ads_network_error"), PopupKind.General);
	}
	
	private void CloseLobby () {
		GameManager.isMultiPlay = false;
		GameCenterSingleton.Instance.LeaveRoom ();
		lobbyObj.SetActive (false);
	}

	/// <summary>
	/// The shop opens from the title screen only.
	/// </summary>
	private void JewelCoin () {
		if (GameManager.gameState != GameState.Title) {
			return;
		}
		GameManager.gameProcessor.PlaySound (SoundKind.Button);
		GoState (GameState.Shop);
	}
	
	/// <summary>
	/// The country screen opens after two requests, city info and then user info; SelectCountry is
	/// entered only when both succeed.
	/// </summary>
	private void GoCountry () {
		if (GameData.Instance.save.birdGroup == BirdGroup.Nothing) {
			return;
		}
		
		GameManager.gameProcessor.PlaySound (SoundKind.Button);
		
		BGProtocol.Instance.ReqGetCityInfo ("0", RespGoCountrySuccess);
	}
	
	private void RespGoCountrySuccess (string json) {
		country.ReadCityInfo (json);
		BGProtocol.Instance.ReqGetCityUserInfo (BirdGroup.Nothing, RespUserInfoSuccess);
	}
	
	public void RespUserInfoSuccess (string json) {
		country.ReadUserInfo (json);
		GoState (GameState.SelectCountry);
	}
	
	private void GoQuest () {
		if (GameData.Instance.save.birdGroup == BirdGroup.Nothing) {
			return;
		}
		
		if (GameManager.gameState != GameState.Title) {
			return;
		}
		GameManager.gameProcessor.PlaySound (SoundKind.Button);
		GoState (GameState.Quest);
	}
	
	/// <summary>
	/// Runs once per session, one second after the first title visit, and only if the title is
	/// still showing. CheckAvailableReview returns "-1" when an offer is due, and the panel appears
	/// only if no review has been written.
	/// </summary>
	private void CheckReview () {
		if (GameManager.gameState != GameState.Title) {
			return;
		}
		string timeStr = GameData.Instance.save.CheckAvailableReview ();
		Debug.LogError ("CheckReview () - timeStr = " + timeStr);
		if (timeStr == "-1" && !GameData.Instance.save.isWriteReview) {
			reviewObj.SetActive (true);
		}
	}
	
	/// <summary>
	/// The free-coin button shows only when the cooldown string is "-1" and a rewarded ad is ready.
	/// If the cooldown is over but no ad is ready yet, it polls CheckUnityAd every 2 seconds.
	/// </summary>
	private void CheckFreeCoin () {
		string timeStr = GameData.Instance.save.CheckAvailableFreeCoin ();
		bool isResult = false;
		Debug.LogError ("CheckFreeCoin () - timeStr = " + timeStr);
		if (timeStr == "-1") {
			isResult = true;
		}
		
		if (isResult) {
			if (!Immortal<UnityAdsManager>.instance.IsAvailablePlayAd (UnityAdsManager.rewardedVideoZone)) {
				isResult = false;
				coinRepeatCnt = 0;
				InvokeRepeating ("CheckUnityAd", 2.0f, 2.0f);
			}
		}
		
		title.SetFreeCoinObj (isResult);
	}
	
	private int coinRepeatCnt;
	/// <summary>
	/// Turns the button on as soon as both conditions hold, and stops polling after 5 ticks, about
	/// 10 seconds, either way.
	/// </summary>
	private void CheckUnityAd () {
		if (GameData.Instance.save.CheckAvailableFreeCoin () == "-1" && Immortal<UnityAdsManager>.instance.IsAvailablePlayAd (UnityAdsManager.rewardedVideoZone)) {
			title.SetFreeCoinObj (true);
			CancelInvoke ("CheckUnityAd");
		}
		
		coinRepeatCnt++;
		if (coinRepeatCnt >= 5) {
			CancelInvoke ("CheckUnityAd");
		}
	}
	
	/// <summary>
	/// Closing the offer without reviewing still saves a new review time, so the offer waits before
	/// returning.
	/// </summary>
	private void CloseReviewPopup () {
		GameData.Instance.save.SaveReviewTime (24);
		reviewObj.SetActive (false);
	}

	private void GoWirteReview () {
		BGProtocol.Instance.SendReview (GameReviewSuccess, GameReviewError);
	}
	
	/// <summary>
	/// Grants the review reward, saves it, refreshes the title counters and opens the address sent
	/// in the reply.
	/// </summary>
	private void GameReviewSuccess (string json) {
		JSONObject rootJson = new JSONObject (json);
		
		GameData.Instance.save.SaveReviewTime (24);
		GameData.Instance.save.haveJewel += GameManager.REVIEW_JEWEL_REWARD;
		GameData.Instance.save.SaveJewel ();
		title.ShowGameInfo ();
		reviewObj.SetActive (false);
		
		string url  = rootJson["url"].str;
		Application.OpenURL (url);
	}
	
	private void GameReviewError (string json) {
		title.ShowGameInfo ();
		reviewObj.SetActive (false);
		SetConfirmPopup (GameUtil.GetTextValue("unity_ads_network_error"), PopupKind.General);
	}
	
	/// <summary>
	/// Grants the same reward as GameReviewSuccess, but opens a fixed store address and logs an
	/// analytics event.
	/// </summary>
	private void GoWirteReview_old () {
		GameData.Instance.save.SaveReviewTime (24);
		GameData.Instance.save.haveJewel += GameManager.REVIEW_JEWEL_REWARD;
		GameData.Instance.save.SaveJewel ();
		title.ShowGameInfo ();
		reviewObj.SetActive (false);
		string url;
		url = "market://details?id=com.torravo.zombiebird";
		Application.OpenURL (url);
		GoogleAnalyticsLog ("PlayGame", "Main", "Mrate", 1, true);
	}
	
	/// <summary>
	/// The first continue in a run (revivalCnt 0) uses a rewarded ad, and later continues cost
	/// jewels. The roulette item is cleared before a paid revival.
	/// </summary>
	private void ContinueGame () {
		if (GameManager.revivalCnt >= 1) {
			roulette.getItem = Roulette.Item.Nothing;
			UseRevivalItem ();
		} else {
			UseRevivalAD ();
		}
	}
	
	/// <summary>
	/// Plays the rewarded ad for free coins if one is ready; EndFreeCoinAD grants the reward.
	/// </summary>
	private void UseFreeCoinAD () {
		if (Immortal<UnityAdsManager>.instance.IsAvailablePlayAd (UnityAdsManager.rewardedVideoZone)) {
			Immortal<UnityAdsManager>.instance.ShowAd (UnityAdsManager.AdsAfterKind.FREE_COIN, UnityAdsManager.rewardedVideoZone);
			GoogleAnalyticsLog ("PlayGame", "Main", "Mfcoin", 1, true);
		} else {
			SetConfirmPopup (GameUtil.GetTextValue("unity_ads_network_error"), PopupKind.General);
		}
	}

	/// <summary>
	/// Called when the ad finishes: restarts the cooldown from FREE_COIN_MIN, hides the button and
	/// adds FREE_COIN_REWARD coins.
	/// </summary>
	public void EndFreeCoinAD () {
		GameData.Instance.save.SaveFreeCoinTime (GameData.Basic.FREE_COIN_MIN);
		title.SetFreeCoinObj (false);
		GameData.Instance.save.haveCoin += GameData.Basic.FREE_COIN_REWARD;
		GameData.Instance.save.SaveCoin ();
		SetConfirmPopup (GameUtil.GetTextFormatValue("reward_free_coin", GameData.Basic.FREE_COIN_REWARD.ToString()), PopupKind.General);
	}
	
	/// <summary>
	/// The price comes from NeedRevivalJewelNum at revivalCnt, which Update keeps below the array
	/// length before showing the game-over panel. Example: a price of 5 with 12 jewels leaves 7 and
	/// revives; with only 4 jewels, a jewel purchase popup replaces the panel.
	/// </summary>
	private void UseRevivalItem () {
		int needJewelCnt = GameData.Basic.NeedRevivalJewelNum[GameManager.revivalCnt];
		revivalKind = RevivalKind.Item;
		
		if (GameData.Instance.save.haveJewel >= needJewelCnt) {
			GameData.Instance.save.haveJewel -= needJewelCnt;
			GameData.Instance.save.SaveJewel ();
			
			gameoverObj.SetActive (false);
			PlayBirdRevival ();
		} else {
			gameoverObj.SetActive (false);
			SetSelectPopup (GameUtil.GetTextValue("jewel_empty_buy_1"), PopupKind.BuyJewel);
		}
	}
	
	/// <summary>
	/// If no ad is ready, the game-over panel stays up, so the player can choose again after the
	/// error popup.
	/// </summary>
	void UseRevivalAD () {
		if (Immortal<UnityAdsManager>.instance.IsAvailablePlayAd (UnityAdsManager.rewardedVideoZone)) {
			gameoverObj.SetActive (false);
			Immortal<UnityAdsManager>.instance.ShowAd (UnityAdsManager.AdsAfterKind.REVIVAL, UnityAdsManager.rewardedVideoZone);
			GoogleAnalyticsLog ("PlayGame", "Continue", "free", 1, true);
		} else {
			SetConfirmPopup (GameUtil.GetTextValue("ad_revival_error"), PopupKind.General);
		}
	}
	
	/// <summary>
	/// Resets gamePlayCnt only when an interstitial is actually shown. With none available, it goes
	/// straight to AfterAdmobMovie.
	/// </summary>
	void ShowAdmobMovie (AfterAdmobMoiveKind aamk) {
		afterAdmob = aamk;
		bool isResult = Immortal<AdMobManager>.instance.bannerAdMob.ShowAvailableInterstitial ();
		if (isResult) {
			GameData.Instance.gamePlay.gamePlayCnt = 0;
			Immortal<AdMobManager>.instance.bannerAdMob.ShowAd ();
		} else {
			AfterAdmobMovie ();
		}
	}
	
	void ShowAdmobPicture () {
		bool isResult = Immortal<AdMobManager>.instance.imageAdMob.ShowAvailableInterstitial ();
		if (isResult) {
			Immortal<AdMobManager>.instance.imageAdMob.ShowAd ();
		} else {
			AfterAdmobMovie ();
		}
	}

	/// <summary>
	/// The first call in a session tries the picture ad. Later calls wait 0.5 seconds and then go
	/// where afterAdmob points; adViewCnt is not reset anywhere in this class.
	/// </summary>
	public void AfterAdmobMovie () {
		adViewCnt++;
		if (adViewCnt == 1) {
			ShowAdmobPicture ();
		} else {
			Invoke ("AfterAdmobMovie2", 0.5f);
		}
	}
	
	void AfterAdmobMovie2 () {
		if (afterAdmob == AfterAdmobMoiveKind.Home) {
			GoTitleFromResult ();
		} else {
			GoStartGame ();
		}
	}

	/// <summary>
	/// Requires both a login and a connection; otherwise it shows an error popup and returns false.
	/// </summary>
	public bool CheckNetworkConnect () {
		if (GameManager.isLogin && Immortal<NetworkUtil>.instance.isAvailableConnect ()) {
			return true;
		} else {
			SetConfirmPopup (GameUtil.GetTextValue("buy_network_error"), PopupKind.General);
			return false;
		}
	}

	/// <summary>
	/// A true roulette result ends in a revival; otherwise the roulette stays open.
	/// </summary>
	void RouletteSpin () {
		bool isResult = roulette.RouletteSpin ();
		if (isResult) {
			rouletteObj.SetActive (false);
			PlayBirdRevival ();
		}
	}
	
	public void PlayRoulette () {
		GameManager.gamePlayState = GamePlayState.Roulette;
		rouletteObj.SetActive (true);
		roulette.Init ();
	}
	
	/// <summary>
	/// Each revival path here ends in this method: the state goes to Revival and the bird manager
	/// takes over.
	/// </summary>
	public void PlayBirdRevival () {
		GameManager.gamePlayState = GamePlayState.Revival;
		birdManager.Revival ();
	}

	void AfterShowAd () {
		GameManager.isShowAd = false;
	}
	
	/// <summary>
	/// After the network check, the purchase is granted directly by calling the success handler
	/// with an empty reply.
	/// </summary>
	void BuyRevivalItem () {
		if (!CheckNetworkConnect()) {
			return;
		}
		RespCheckGetRevivalItemSuccess (string.Empty);
	}

	/// <summary>
	/// Adds 10 revival items, saves them, shows the game-over panel again and confirms the
	/// purchase.
	/// </summary>
	private void RespCheckGetRevivalItemSuccess (string json) {
		Debug.LogWarning ("RespCheckGetRevivalItemSuccess - json = " + json);
		
		// result revival buy
		GameData.Instance.save.haveRevivalItem += 10;
		GameData.Instance.save.SaveRevivalItem ();
		CancelBuyRevivalItem ();
		SetConfirmPopup (GameUtil.GetTextValue("buy_revival_ok"), PopupKind.General);
	}
	
	private void RespCheckGetRevivalItemFail (string json) {
		Debug.LogWarning ("RespCheckGetRevivalItemFail - json = " + json);
		SetConfirmPopup (GameUtil.GetTextValue("buy_error"), PopupKind.General);
	}
	
	void CancelBuyRevivalItem () {
		gameoverObj.SetActive (true);
	}
	
	/// <summary>
	/// Closing the shop popup refreshes the bird grid's currency on the bird screen, or puts the
	/// game-over panel back during play.
	/// </summary>
	void CancelPopupShop () {
		shopObj.SetActive (false);

		if (GameManager.gameState == GameState.SelectBird) {
			GameObject.Find ("UI Root/UI/SelectBird/Scroll/Scroll View/UIGrid").GetComponent<BirdKindGrid>().SendMessage ("RefreshJewelCoinInfo");
		} else if (GameManager.gameState == GameState.Play) {
			gameoverObj.SetActive (true);
		}
	}
	
	/// <summary>
	/// Reports every play-count tier reached, passing the tier index. Example: if the thresholds
	/// were 10, 50 and 100 and the group had 60 plays, tiers 0 and 1 would be reported.
	/// </summary>
	public void CheckQuestPlayCount (BirdGroup birdGroup) {
		int totalPlayNum = 0;
		GameCenterSingleton.AchievementKind ak;
		if (birdGroup == BirdGroup.Cure) {
			ak = GameCenterSingleton.AchievementKind.PlayCount_Cure;
			totalPlayNum = GameData.Instance.save.totalPlayNum_cure;
		} else {
			ak = GameCenterSingleton.AchievementKind.PlayCount_Infect;
			totalPlayNum = GameData.Instance.save.totalPlayNum_infect;
		}
		for (int i = 0; i < GameCenterSingleton.PlayCountValue.Length; i++) {
			if (totalPlayNum >= GameCenterSingleton.PlayCountValue[i]) {
				GameCenterSingleton.Instance.AddAchievementProgress (ak, i);
			}
		}
	}
	
	/// <summary>
	/// Counts the group's owned birds and reports every collection tier whose threshold the count
	/// meets, in the same way as CheckQuestPlayCount.
	/// </summary>
	public void CheckQuestCollectBird (BirdGroup birdGroup) {
		int totalCnt = 0;
		GameCenterSingleton.AchievementKind ak;
		if (birdGroup == BirdGroup.Cure) {
			ak = GameCenterSingleton.AchievementKind.CollectBird_Cure;
			for (int i = 0; i < Const.CureBirdNum; i++) {
				if (GameData.Instance.save.haveCureBird[i] == true) {
					totalCnt++;
				}
			}
		} else {
			ak = GameCenterSingleton.AchievementKind.CollectBird_Infect;
			for (int i = 0; i < Const.InfectBirdNum; i++) {
				if (GameData.Instance.save.haveInfectBird[i] == true) {
					totalCnt++;
				}
			}
		}
		for (int i = 0; i < GameCenterSingleton.CollectBirdValue.Length; i++) {
			if (totalCnt >= GameCenterSingleton.CollectBirdValue[i]) {
				GameCenterSingleton.Instance.AddAchievementProgress (ak, i);
			}
		}
	}
	
	/// <summary>
	/// End of a run. It adds this run's jewels, coins and stats to the saved totals and saves them.
	/// Single play then checks bird unlocks and queues reward popups, while multiplayer shows its
	/// result panel directly. Achievements for both groups are checked every time.
	/// </summary>
	public void GoResult () {
		StopBgm ();
		
		// Feeds the interstitial threshold used by GoHomeByMenu2 and GoStartGameByMenu2.
		GameData.Instance.gamePlay.gamePlayCnt++;
		
		GameData.Instance.save.haveJewel += GameData.Instance.gamePlay.jewel;
		GameData.Instance.save.haveCoin += GameData.Instance.gamePlay.coin;
		
		gameoverObj.SetActive (false);

		// total total
		GameData.Instance.save.totalMoveDistance += GameData.Instance.gamePlay.moveDistance;
		GameData.Instance.save.totalCrashNum += GameData.Instance.gamePlay.crashNum;
		GameData.Instance.save.totalCrashHunterNum += GameData.Instance.gamePlay.crashHunterNum;
		if (GameData.Instance.save.bestNoCrashDistance < GameData.Instance.gamePlay.noCrashMoveDistance) {
			GameData.Instance.save.bestNoCrashDistance = GameData.Instance.gamePlay.noCrashMoveDistance;
		}
		// Play time is truncated to whole seconds before it is added.
		GameData.Instance.save.totalPlayTime += (int)GameData.Instance.gamePlay.playTime;
		
		// The run's infectNum counts toward totalCureNum for Cure players and toward
		// totalInfectNum for Infect players.
		if (GameData.Instance.save.birdGroup == BirdGroup.Cure) {
			GameData.Instance.save.totalCureNum += GameData.Instance.gamePlay.infectNum;
			GameData.Instance.save.totalRevivalCureBird += GameData.Instance.gamePlay.revivalNum;
		} else {
			GameData.Instance.save.totalInfectNum += GameData.Instance.gamePlay.infectNum;
			GameData.Instance.save.totalRevivalInfectBird += GameData.Instance.gamePlay.revivalNum;
		}

		GameData.Instance.save.totalGetCoin += GameData.Instance.gamePlay.coin;
		// Owned-bird totals are recounted from the arrays each time rather than adjusted.
		GameData.Instance.save.totalGetCureBirdNum = 0;
		GameData.Instance.save.totalGetInfectBirdNum = 0;
		for (int i = 0; i < Const.CureBirdNum; i++) {
			if (GameData.Instance.save.haveCureBird[i] == true) {
				GameData.Instance.save.totalGetCureBirdNum++;
			}
		}
		for (int i = 0; i < Const.InfectBirdNum; i++) {
			if (GameData.Instance.save.haveInfectBird[i] == true) {
				GameData.Instance.save.totalGetInfectBirdNum++;
			}
		}

		// cure, infect total
		if (GameData.Instance.save.birdGroup == BirdGroup.Cure) {
			GameData.Instance.save.totalPlayNum_cure++;
			GameData.Instance.save.totalMoveDistance_cure += GameData.Instance.gamePlay.moveDistance;
			GameData.Instance.save.totalGetBoosterNum_cure += GameData.Instance.gamePlay.getBoosterNum;
			GameData.Instance.save.totalDeadNum_cure += GameData.Instance.gamePlay.deadNum;
			GameData.Instance.save.totalGetCoin_cure += GameData.Instance.gamePlay.coin;
			GameData.Instance.save.totalCrashNum_cure += GameData.Instance.gamePlay.crashNum;
			
			if (GameManager.isEventTime) {
				GameData.Instance.save.totalEventPlayNum_cure++;
			}
		} else {
			GameData.Instance.save.totalPlayNum_infect++;
			GameData.Instance.save.totalMoveDistance_infect += GameData.Instance.gamePlay.moveDistance;
			GameData.Instance.save.totalGetBoosterNum_infect += GameData.Instance.gamePlay.getBoosterNum;
			GameData.Instance.save.totalDeadNum_infect += GameData.Instance.gamePlay.deadNum;
			GameData.Instance.save.totalGetCoin_infect += GameData.Instance.gamePlay.coin;
			GameData.Instance.save.totalCrashNum_infect += GameData.Instance.gamePlay.crashNum;
			
			if (GameManager.isEventTime) {
				GameData.Instance.save.totalEventPlayNum_infect++;
			}
		}
		
		GameData.Instance.save.SavePlayData ();
		
		// Multiplayer shows resultMultiObj here and skips GetBird and the popup chain.
		if (GameManager.isMultiPlay) {
			resultMultiObj.SetActive (true);
		} else {
			GetBird ();
			CheckConfirmPopup2();
		}
		
		CheckQuestPlayCount (BirdGroup.Cure);
		CheckQuestPlayCount (BirdGroup.Infect);
		CheckQuestCollectBird (BirdGroup.Cure);
		CheckQuestCollectBird (BirdGroup.Infect);
	}
	
	/// <summary>
	/// Popup chain after a single-player run: the bird unlock popup, then the quest popup, then the
	/// result screen. Any step with nothing to show is skipped.
	/// </summary>
	public void CheckConfirmPopup2 () {
		if (getBirdNum > 0) {
			SetConfirmPopup2 (Popup2Kind.Bird);
		} else {
			CheckPopup2Quest ();
		}
	}
	
	/// <summary>
	/// Recomputes quest state from the new totals before counting the cleared quests.
	/// </summary>
	private void CheckPopup2Quest () {
		GameManager.setQuestInfo.Set ();
		
		if (GameManager.setQuestInfo.GetClearQuestNum () > 0) {
			SetConfirmPopup2 (Popup2Kind.Quest);
		} else {
			if (GameManager.isMultiPlay) {
				resultMultiObj.SetActive (true);
			} else {
				uiManager.ShowResult ();
			}
		}
	}
	
	/// <summary>
	/// Marks a bird as owned and flags it for notice only the first time. The run's first new bird
	/// is remembered for the popup. Example: new birds 7 and then 9 give getBirdNum 2 and
	/// getFirstBirdIndex 7.
	/// </summary>
	private void CheckFirstGetBird (BirdGroup bGroup, int num) {
		bool isFirstTakeBird = false;
		if (bGroup == BirdGroup.Cure) {
			if (!GameData.Instance.save.haveCureBird[num]) {
				isFirstTakeBird = true;
				GameData.Instance.save.haveCureBird[num] = true;
				GameData.Instance.save.noticeGetCureBird[num] = true;
			}
		} else {
			if (!GameData.Instance.save.haveInfectBird[num]) {
				isFirstTakeBird = true;
				GameData.Instance.save.haveInfectBird[num] = true;
				GameData.Instance.save.noticeGetInfectBird[num] = true;
			}
		}
		if (isFirstTakeBird) {
			if (getBirdNum == 0) {
				getBirdGroup = bGroup;
				getFirstBirdIndex = num;
			}
			getBirdNum++;
		}
	}

	/// <summary>
	/// Checks each unlock rule in a fixed order. Indexes 7 and 8 use play count, 9 and 10 cure or
	/// infect count, 11 distance, 12 boosters, 13 deaths, 14 coins, 15 crashes, and 26 play count
	/// again. This order decides which bird the popup names first.
	/// </summary>
	private void GetBird () {
		getBirdNum = 0;
		
		// first get bird
		if (GameData.Instance.save.totalPlayNum_cure >= SetBirdInfo.cureBirdTakeValue[7]) {
			CheckFirstGetBird (BirdGroup.Cure, 7);
			// CheckGetBirdInfo runs whenever a threshold is met, whether or not the bird was
			// already owned. Each call marks, saves and logs the bird again through BuyBirdResult.
			CheckGetBirdInfo (BirdGroup.Cure, 7);
		}
		if (GameData.Instance.save.totalPlayNum_infect >= SetBirdInfo.infectBirdTakeValue[7]) {
			CheckFirstGetBird (BirdGroup.Infect, 7);
			CheckGetBirdInfo (BirdGroup.Infect, 7);
		}
		if (GameData.Instance.save.totalPlayNum_cure >= SetBirdInfo.cureBirdTakeValue[8]) {
			CheckFirstGetBird (BirdGroup.Cure, 8);
			CheckGetBirdInfo (BirdGroup.Cure, 8);
		}
		if (GameData.Instance.save.totalPlayNum_infect >= SetBirdInfo.infectBirdTakeValue[8]) {
			CheckFirstGetBird (BirdGroup.Infect, 8);
			CheckGetBirdInfo (BirdGroup.Infect, 8);
		}
		if (GameData.Instance.save.totalCureNum >= SetBirdInfo.cureBirdTakeValue[9]) {
			CheckFirstGetBird (BirdGroup.Cure, 9);
			CheckGetBirdInfo (BirdGroup.Cure, 9);
		}
		if (GameData.Instance.save.totalInfectNum >= SetBirdInfo.infectBirdTakeValue[9]) {
			CheckFirstGetBird (BirdGroup.Infect, 9);
			CheckGetBirdInfo (BirdGroup.Infect, 9);
		}
		if (GameData.Instance.save.totalCureNum >= SetBirdInfo.cureBirdTakeValue[10]) {
			CheckFirstGetBird (BirdGroup.Cure, 10);
			CheckGetBirdInfo (BirdGroup.Cure, 10);
		}
		if (GameData.Instance.save.totalInfectNum >= SetBirdInfo.infectBirdTakeValue[10]) {
			CheckFirstGetBird (BirdGroup.Infect, 10);
			CheckGetBirdInfo (BirdGroup.Infect, 10);
		}
		if (GameData.Instance.save.totalMoveDistance_cure >= SetBirdInfo.cureBirdTakeValue[11]) {
			CheckFirstGetBird (BirdGroup.Cure, 11);
			CheckGetBirdInfo (BirdGroup.Cure, 11);
		}
		if (GameData.Instance.save.totalMoveDistance_infect >= SetBirdInfo.infectBirdTakeValue[11]) {
			CheckFirstGetBird (BirdGroup.Infect, 11);
			CheckGetBirdInfo (BirdGroup.Infect, 11);
		}
		if (GameData.Instance.save.totalGetBoosterNum_cure >= SetBirdInfo.cureBirdTakeValue[12]) {
			CheckFirstGetBird (BirdGroup.Cure, 12);
			CheckGetBirdInfo (BirdGroup.Cure, 12);
		}
		if (GameData.Instance.save.totalGetBoosterNum_infect >= SetBirdInfo.infectBirdTakeValue[12]) {
			CheckFirstGetBird (BirdGroup.Infect, 12);
			CheckGetBirdInfo (BirdGroup.Infect, 12);
		}
		if (GameData.Instance.save.totalDeadNum_cure >= SetBirdInfo.cureBirdTakeValue[13]) {
			CheckFirstGetBird (BirdGroup.Cure, 13);
			CheckGetBirdInfo (BirdGroup.Cure, 13);
		}
		if (GameData.Instance.save.totalDeadNum_infect >= SetBirdInfo.infectBirdTakeValue[13]) {
			CheckFirstGetBird (BirdGroup.Infect, 13);
			CheckGetBirdInfo (BirdGroup.Infect, 13);
		}
		if (GameData.Instance.save.totalGetCoin_cure >= SetBirdInfo.cureBirdTakeValue[14]) {
			CheckFirstGetBird (BirdGroup.Cure, 14);
			CheckGetBirdInfo (BirdGroup.Cure, 14);
		}
		if (GameData.Instance.save.totalGetCoin_infect >= SetBirdInfo.infectBirdTakeValue[14]) {
			CheckFirstGetBird (BirdGroup.Infect, 14);
			CheckGetBirdInfo (BirdGroup.Infect, 14);
		}
		if (GameData.Instance.save.totalCrashNum_cure >= SetBirdInfo.cureBirdTakeValue[15]) {
			CheckFirstGetBird (BirdGroup.Cure, 15);
			CheckGetBirdInfo (BirdGroup.Cure, 15);
		}
		if (GameData.Instance.save.totalCrashNum_infect >= SetBirdInfo.infectBirdTakeValue[15]) {
			CheckFirstGetBird (BirdGroup.Infect, 15);
			CheckGetBirdInfo (BirdGroup.Infect, 15);
		}
		if (GameData.Instance.save.totalPlayNum_cure >= SetBirdInfo.cureBirdTakeValue[26]) {
			CheckFirstGetBird (BirdGroup.Cure, 26);
			CheckGetBirdInfo (BirdGroup.Cure, 26);
		}
		if (GameData.Instance.save.totalPlayNum_infect >= SetBirdInfo.infectBirdTakeValue[26]) {
			CheckFirstGetBird (BirdGroup.Infect, 26);
			CheckGetBirdInfo (BirdGroup.Infect, 26);
		}
		
		// The flags set above live only in memory until these saves run.
		GameData.Instance.save.SaveHaveBird ();
		GameData.Instance.save.SaveNoticeGetBird ();
	}

	/// <summary>
	/// Bird chosen by CheckGetBirdInfo. BuyBirdResult reads these two fields, so they must be set
	/// before each call.
	/// </summary>
	private BirdGroup buyBirdGroup;
	private int buyBirdNum;
	public void CheckGetBirdInfo (BirdGroup bGroup, int birdNum) {
		Debug.LogWarning ("CheckGetBirdInfo()");
		Debug.LogWarning ("bGroup = " + bGroup + ", birdNum = " + birdNum + ", have = " + GameData.Instance.multi.haveInfectBird[birdNum]);

		buyBirdGroup = bGroup;
		buyBirdNum = birdNum;

		BuyBirdResult (true);
	}
	
	private void RespCheckGetBirdInfoSuccess (string json) {
		Debug.LogWarning ("RespChㅜㅕㅡnumnnneckGetBirdInfoSuccess - json = " + json);
		BuyBirdResult (true);
	}

	private void RespCheckGetBirdInfoFail(string json) {
		Debug.LogWarning ("RespCheckGetBirdInfoFail - json = " + json);
		BuyBirdResult (false);
	}
	
	/// <summary>
	/// Grants the bird unless the request failed and the bird is a cash purchase; any other failure
	/// still grants it. The analytics label joins a group code with three digits, so Cure index 7
	/// logs "CBT007".
	/// </summary>
	public void BuyBirdResult (bool isResult) {
		BirdInfo birdInfo = (buyBirdGroup == BirdGroup.Cure) ? GameManager.setBirdInfo.cureBirdInfo[buyBirdNum] : GameManager.setBirdInfo.infectBirdInfo[buyBirdNum];
		
		bool isBuy = false;
		
		if (!isResult && birdInfo.birdTakeCondition == BirdTakeCondition.CashBuy) {
			isBuy = false;
		} else {
			isBuy = true;
		}
		
		if (isBuy) {
			string analyticsBirdCode;
			if (buyBirdGroup == BirdGroup.Cure) {
				GameData.Instance.save.haveCureBird [buyBirdNum] = true;
				analyticsBirdCode = "CBT";
			} else {
				GameData.Instance.save.haveInfectBird [buyBirdNum] = true;
				analyticsBirdCode = "CBI";
			}
			GameData.Instance.save.SaveHaveBird ();
			GoogleAnalyticsLog ("PlayGame", "Character", analyticsBirdCode + GetNumberStr (buyBirdNum), 1);
			// If the bird screen is open, its grid is told by message to refresh.
			if (GameManager.gameState == GameState.SelectBird) {
				GameObject.Find ("UI Root/UI/SelectBird/Scroll/Scroll View/UIGrid").GetComponent<BirdKindGrid>().SendMessage ("BuyBirdResult");
			}
		} else {
			SetConfirmPopup (GameUtil.GetTextValue("buy_error"), PopupKind.General);
		}
	}
	
	private void RespResultSuccess (string json) {
		JSONObject rootJson = new JSONObject (json);
		if (GameManager.playMode == PlayMode.Single) {
			
		} else {
			string status  = ((int)rootJson["status"].ln).ToString ();
			Debug.LogWarning ("status = " + status);
		}
		Debug.Log ("RespResultSuccess");
	}
	
	private void RespResultError (string json) {
		Debug.Log ("RespResultError");
	}
	
	/// <summary>
	/// Keeps a plain and a color-tagged group name for popup texts; Nothing clears both.
	/// </summary>
	private void SetSelectBirdGroup (BirdGroup bGroup) {
		if (bGroup == BirdGroup.Nothing) {
			GameData.Instance.gamePlay.selectBirdGroup = string.Empty;
			GameData.Instance.gamePlay.selectBirdGroupEmphasis = string.Empty;
		} else if (bGroup == BirdGroup.Cure) {
			GameData.Instance.gamePlay.selectBirdGroup = GameUtil.GetTextValue("cure_group");
			GameData.Instance.gamePlay.selectBirdGroupEmphasis = "[FFFF00]" + GameData.Instance.gamePlay.selectBirdGroup + "[-]";
		} else if (bGroup == BirdGroup.Infect) {
			GameData.Instance.gamePlay.selectBirdGroup = GameUtil.GetTextValue("infect_group");
			GameData.Instance.gamePlay.selectBirdGroupEmphasis = "[FFFF00]" + GameData.Instance.gamePlay.selectBirdGroup + "[-]";
		}
	}

	/// <summary>
	/// Only the button with the infect name picks Infect, and any other button means Cure. It hides
	/// the chooser and asks for confirmation, showing when the group can next be changed.
	/// </summary>
	private void SelectBirdGroup (GameObject buttonObj) {
		string buttonName = buttonObj.transform.name;
		if (buttonName == "Sprite (select_infect)") {
			GameData.Instance.save.birdGroup = BirdGroup.Infect;
		} else {
			GameData.Instance.save.birdGroup = BirdGroup.Cure;
		}
		GameManager.gameProcessor.PlaySound (SoundKind.Button);
		
		SetSelectBirdGroup (GameData.Instance.save.birdGroup);
		
		selectBirdGroupObj.SetActive (false);

		string str = GameUtil.GetTextFormatValue("confirm_bird_group_1", GameData.Instance.gamePlay.selectBirdGroupEmphasis, GameData.Instance.save.GetTimeFormat(GameData.Instance.save.GetResetTimeBirdGroup("0"), -1));
		
		SetSelectPopup (str, PopupKind.BirdGroupConfirm);
	}

	/// <summary>
	/// Cancelling returns to the title state without GoState, so the title panels stay as they
	/// were.
	/// </summary>
	private void CancelSelectBirdGroup () {
		selectBirdGroupObj.SetActive (false);
		GameManager.gameState = GameState.Title;
		birdManager.Init ();
	}

	private void BirdGroupButton () {
		CheckResetTimeBirdGroup (string.Empty);
	}
	
	/// <summary>
	/// A limit of "0" opens the chooser. Otherwise the server time is converted and checked, the
	/// result is only logged, and the local check decides.
	/// </summary>
	private void RespResetTimeCheckBirdGroupSuccess(string json) {
		JSONObject rootJson = new JSONObject(json);
		string endTime = rootJson["limit_time"].str;
		if (endTime == "0") {
			GoSelectBirdGroup();
		} else {
			string endTimeConvert = GameData.Instance.save.ConvertDateTypeServerToClient(endTime);
			endTime = GameData.Instance.save.CheckAvailableResetTime(DateTime.Parse(endTimeConvert));
			CheckResetTimeBirdGroup(string.Empty);
			Debug.Log("end time = " + endTime);
		}
	}
	
	/// <summary>
	/// CheckAvailableResetBirdGroup returns "-1" once the group can change. Until then,
	/// RefreshResetTimeBirdGroup redraws the remaining time every second.
	/// </summary>
	private void CheckResetTimeBirdGroup(string json) {
		string timeStr = GameData.Instance.save.CheckAvailableResetBirdGroup();
		if (timeStr == "-1") {
			GoSelectBirdGroup();
		} else {
			InvokeRepeating("RefreshResetTimeBirdGroup", 0.0f, 1.0f);
		}
	}

	public bool isChangeBirdGroup () {
		string timeStr = GameData.Instance.save.CheckAvailableResetBirdGroup();
		Debug.LogError ("resetTimeStr = " + timeStr);
		
		if(timeStr == "-1") {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Rebuilds the info popup each second with the new time string. At "-1" it stops, closes the
	/// popup and opens the chooser; the popup's button also stops the countdown.
	/// </summary>
	private void RefreshResetTimeBirdGroup() {
		string timeStr = GameData.Instance.save.CheckAvailableResetBirdGroup();
		
		string str = GameUtil.GetTextFormatValue("info_bird_group", GameData.Instance.gamePlay.selectBirdGroupEmphasis, timeStr);
		SetConfirmPopup (str, PopupKind.SelectedBirdGroupInfo);
		
		if(timeStr == "-1") {
			CancelInvoke("RefreshResetTimeBirdGroup");
			confirmPopupObj.SetActive(false);
			GoSelectBirdGroup();
		}
	}

	public void SetNetworkError () {
		GameManager.isLogin = false;
	}
	/// <summary>
	/// Opens the single-button popup. With no group the mark is hidden; otherwise the group's mark
	/// is shown, made pixel-perfect and then scaled to 85 percent.
	/// </summary>
	public void SetConfirmPopup (string str, PopupKind popupKind) {
		isShowPopup = true;
		confirmPopupLabel.text = str;
		confirmPopupKind = popupKind;
		if (GameData.Instance.save.birdGroup == BirdGroup.Nothing) {
			confirmPopupMarkSprite.enabled = false;
		} else {
			if (GameData.Instance.save.birdGroup == BirdGroup.Cure) {
				confirmPopupMarkSprite.spriteName = "title_mark_cure_ver_001";
			} else {
				confirmPopupMarkSprite.spriteName = "title_mark_infect_ver_001";
			}
			confirmPopupMarkSprite.MakePixelPerfect ();
			confirmPopupMarkSprite.transform.localScale = new Vector3 (0.85f, 0.85f, 1f);
			confirmPopupMarkSprite.enabled = true;
		}
		confirmPopupObj.SetActive (true);
	}
	
	/// <summary>
	/// Works like SetConfirmPopup for the ok/cancel popup, and also stores an optional price type
	/// and amount for BirdBuy.
	/// </summary>
	public void SetSelectPopup (string str, PopupKind popupKind, BirdTakeCondition buyKind = BirdTakeCondition.Basic, float buyValue = 0) {
		isShowPopup = true;
		selectPopupLabel.text = str;
		selectPopupKind = popupKind;
		selectPopupBuyKind = buyKind;
		selectPopupBuyValue = buyValue;
		if (GameData.Instance.save.birdGroup == BirdGroup.Nothing) {
			selectPopupMarkSprite.enabled = false;
		} else {
			if (GameData.Instance.save.birdGroup == BirdGroup.Cure) {
				selectPopupMarkSprite.spriteName = "title_mark_cure_ver_001";
			} else {
				selectPopupMarkSprite.spriteName = "title_mark_infect_ver_001";
			}
			selectPopupMarkSprite.MakePixelPerfect ();
			selectPopupMarkSprite.transform.localScale = new Vector3 (0.85f, 0.85f, 1f);
			selectPopupMarkSprite.enabled = true;
		}
		selectPopupObj.SetActive (true);
	}

	/// <summary>
	/// Acts on the kind stored by the last SetConfirmPopup, and clears isShowPopup at the end in
	/// every case.
	/// </summary>
	private void ConfirmPopupButton (GameObject buttonObj) {
		GameManager.gameProcessor.PlaySound (SoundKind.Button);
		
		switch (confirmPopupKind) {
		// Multiplayer error popup, opened by PauseGame: clears the lobby users and returns to the
		// title.
		case PopupKind.MultiplayError:
			lobby.LeaveUserAll ();
			GameManager.isMultiPlay = false;
			GoTitle ();
			break;
		case PopupKind.SelectedBirdGroupInfo:
			CancelInvoke("RefreshResetTimeBirdGroup");
			confirmPopupObj.SetActive(false);
			break;
		// After a network error, the player goes home only if the login was lost; each error
		// raises networkErrorCnt.
		case PopupKind.NetworkError:
			confirmPopupObj.SetActive (false);
			networkErrorCnt++;
			if (!GameManager.isLogin) {
				GoTitle ();
			}
			break;
		case PopupKind.SelectCityError:
			confirmPopupObj.SetActive (false);
			break;
		case PopupKind.CoinEmpty:
			confirmPopupObj.SetActive (false);
			break;
		case PopupKind.SelectCountryError:
			confirmPopupObj.SetActive (false);
			break;
		// A delay error forces a logout and flags the delay before going home.
		case PopupKind.NetworkDelayError:
			confirmPopupObj.SetActive (false);
			networkErrorCnt++;
			GameManager.isLogin = false;
			GameManager.isNetworkDelay = true;
			GoTitle ();
			break;
		case PopupKind.General:
			confirmPopupObj.SetActive (false);
			break;
		}
		isShowPopup = false;
	}
	
	/// <summary>
	/// The button's name decides between ok and cancel, and selectPopupKind from the last
	/// SetSelectPopup decides the action.
	/// </summary>
	private void SelectPopupButton (GameObject buttonObj) {
		Debug.LogWarning ("onfirmPopupKind = " + selectPopupKind);
		Debug.LogWarning ("buttonObj.name = " + buttonObj.name);
		
		GameManager.gameProcessor.PlaySound (SoundKind.Button);
		string btnName = buttonObj.name;
		if (btnName == "Sprite (select_ok)") {
			switch (selectPopupKind) {
			// Confirming the group returns to the title state and resets the bird. The group is
			// then saved with the server's limit time when logged in, or with "0" offline.
			case PopupKind.BirdGroupConfirm:
				selectPopupObj.SetActive (false);
				title.ShowGameInfo();
				title.SetNoticeSelectBirdGroup(false);
				GameManager.gameState = GameState.Title;
				birdManager.Init ();
				transform.parent.FindChild ("UI/SelectBirdGroup").GetComponent<SelectBirdGroup>().SetCancelButton();
				if (GameManager.isLogin) {
					BGProtocol.Instance.ReqSelectBirdGroup(RespSelectBirdGroupSuccess);
				} else {
					RespSelectBirdGroupError(string.Empty);
				}
				break;
			// Checks the stored price, a float that is cast to int when paid. Example: a 300-coin
			// bird with 250 coins opens a coin purchase popup instead.
			case PopupKind.BirdBuy:
				selectPopupObj.SetActive (false);
				
				if (selectPopupBuyKind == BirdTakeCondition.CoinBuy) {
					if (GameData.Instance.save.haveCoin >= selectPopupBuyValue) {
						GameData.Instance.save.haveCoin -= (int)selectPopupBuyValue;
						GameData.Instance.save.SaveCoin ();
						GameObject.Find ("UI Root/UI/SelectBird/Scroll/Scroll View/UIGrid").GetComponent<BirdKindGrid>().SendMessage ("BuyBird");
					} else {
						SetSelectPopup (GameUtil.GetTextValue("coin_empty_buy_1"), PopupKind.BuyCoin);
					}
				} else if (selectPopupBuyKind == BirdTakeCondition.CashBuy) {
					if (GameData.Instance.save.haveJewel >= selectPopupBuyValue) {
						GameData.Instance.save.haveJewel -= (int)selectPopupBuyValue;
						GameData.Instance.save.SaveJewel ();
						GameObject.Find ("UI Root/UI/SelectBird/Scroll/Scroll View/UIGrid").GetComponent<BirdKindGrid>().SendMessage ("BuyBird");
					} else {
						SetSelectPopup (GameUtil.GetTextValue("jewel_empty_buy_1"), PopupKind.BuyJewel);
					}
				}
				
				break;
			case PopupKind.SelectCountry:
				selectPopupObj.SetActive (false);
				BGProtocol.Instance.ReqJoinCity (country.RespSelectCitySuccess);
				break;
			// The shop opens as an overlay on the jewels tab; BuyCoin switches it to the coins
			// tab.
			case PopupKind.BuyJewel:
				selectPopupObj.SetActive (false);
				GameManager.isPopupShop = true;
				shopObj.SetActive (true);
				break;
			case PopupKind.BuyCoin:
				selectPopupObj.SetActive (false);
				GameManager.isPopupShop = true;
				GameManager.selectTapShopKind = TapShopKind.Coin;
				shopObj.SetActive (true);
				break;
			// Restarts directly through GoStartGame_1, skipping the one-second delay.
			case PopupKind.NewGame:
				selectPopupObj.SetActive (false);
				GoStartGame_1 (false);
				break;
			case PopupKind.GoHome:
				selectPopupObj.SetActive (false);
				GoTitle ();
				break;
			case PopupKind.Quit:
				selectPopupObj.SetActive (false);
				UnityEngine.Application.Quit ();
				break;
			}
		} else if (btnName == "Sprite (select_cancel)") {
			switch (selectPopupKind) {
			case PopupKind.BirdGroupConfirm:
				selectPopupObj.SetActive (false);
				selectBirdGroupObj.SetActive (true);
				break;
			case PopupKind.BirdBuy:
			case PopupKind.SelectCountry:
				selectPopupObj.SetActive (false);
				break;
			// Cancelling a jewel purchase during play shows the game-over panel that
			// UseRevivalItem hid.
			case PopupKind.BuyJewel:
				selectPopupObj.SetActive (false);
				if (GameManager.gameState == GameState.Play) {
					gameoverObj.SetActive (true);
				}
				break;
			case PopupKind.BuyCoin:
				selectPopupObj.SetActive (false);
				break;
			case PopupKind.NewGame:
				selectPopupObj.SetActive (false);
				pauseObj.SetActive (true);
				break;
			case PopupKind.GoHome:
				selectPopupObj.SetActive (false);
				pauseObj.SetActive (true);
				break;
			case PopupKind.Quit:
				selectPopupObj.SetActive (false);
				break;
			}
		}
		// Cleared after the switch, even when a case has just opened another popup.
		isShowPopup = false;
	}
	
	/// <summary>
	/// Announces either the first new bird, with a count of the others, or a cleared quest. Text
	/// keys are 1-based, so bird index 7 reads kind_cure_name_8 and quest index 0 reads
	/// quest_title_1. The popup starts at half scale and grows with the stored tween, and the
	/// quest-clear sound plays in both cases.
	/// </summary>
	public void SetConfirmPopup2 (Popup2Kind popup2Kind) {
		confirmPopup2Obj.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
		isShowPopup = true;
		
		if (popup2Kind == Popup2Kind.Bird) {
			BirdInfo birdInfo;
			string birdCode, str;
			int birdNum = getFirstBirdIndex;
			// Cure birds are mirrored horizontally in the popup.
			if (getBirdGroup == BirdGroup.Cure) {
				birdInfo = GameManager.setBirdInfo.cureBirdInfo[birdNum];
				birdCode = "cure";
				confirmPopup2BirdSprite.flip = UIBasicSprite.Flip.Horizontally;
			} else {
				birdInfo = GameManager.setBirdInfo.infectBirdInfo[birdNum];
				birdCode = "infect";
				confirmPopup2BirdSprite.flip = UIBasicSprite.Flip.Nothing;
			}
			if (birdInfo.birdKind == BirdKind.Booster || birdInfo.birdKind == BirdKind.Smog) {
				str = GameUtil.GetTextFormatValue("kind_" + birdCode + "_name_" + (birdNum + 1), birdInfo.birdKindValue);
			} else {
				str = GameUtil.GetTextValue("kind_" + birdCode + "_name_" + (birdNum + 1));
			}
			// With one new bird the single-bird text is used; with 3 new birds the other text adds
			// that there are 2 more.
			if (getBirdNum == 1) {
				confirmPopup2Label.text = GameUtil.GetTextFormatValue("clear_bird_1", str);
			} else {
				confirmPopup2Label.text = GameUtil.GetTextFormatValue("clear_bird_2", str, getBirdNum - 1);
			}
			confirmPopup2BirdSprite.spriteName = birdInfo.spriteName;
			confirmPopup2BirdSprite.MakePixelPerfect ();
			confirmPopup2BirdSprite.enabled = true;
			confirmPopup2QuestSprite.enabled = false;
			confirmPopup2Kind = Popup2Kind.Bird;
		} else {
			int questNum = GameManager.setQuestInfo.GetClearQuestIndex();
			string questName = GameUtil.GetTextValue ("quest_title_" + (questNum + 1));
			int clearCnt = GameManager.setQuestInfo.GetClearQuestNum ();
			if (clearCnt == 1) {
				confirmPopup2Label.text = GameUtil.GetTextFormatValue ("clear_quest_1", questName);
			} else {
				confirmPopup2Label.text = GameUtil.GetTextFormatValue ("clear_quest_2", questName, clearCnt - 1);
			}
			confirmPopup2QuestSprite.spriteName = GameManager.setQuestInfo.questInfo[questNum].iconSpriteName;
			confirmPopup2BirdSprite.enabled = false;
			confirmPopup2QuestSprite.enabled = true;
			confirmPopup2Kind = Popup2Kind.Quest;
		}
		
		if (GameData.Instance.save.birdGroup == BirdGroup.Nothing) {
			confirmPopup2MarkSprite.enabled = false;
		} else {
			if (GameData.Instance.save.birdGroup == BirdGroup.Cure) {
				confirmPopup2MarkSprite.spriteName = "title_mark_cure_ver_001";
			} else {
				confirmPopup2MarkSprite.spriteName = "title_mark_infect_ver_001";
			}
			confirmPopup2MarkSprite.MakePixelPerfect ();
			confirmPopup2MarkSprite.transform.localScale = new Vector3 (0.85f, 0.85f, 1f);
			confirmPopup2MarkSprite.enabled = true;
		}
		confirmPopup2Obj.SetActive (true);
		PlaySound (SoundKind.QuestClear);
		iTween.ScaleTo (confirmPopup2Obj, confirmPopup2Hash);
	}
	
	/// <summary>
	/// The bird popup leads to the quest check, and the quest popup leads to the result screen.
	/// </summary>
	private void ConfirmPopup2Button (GameObject buttonObj) {
		GameManager.gameProcessor.PlaySound (SoundKind.Button);
		
		confirmPopup2Obj.SetActive (false);
		if (confirmPopup2Kind == Popup2Kind.Bird) {
			CheckPopup2Quest ();
		} else {
			if (GameManager.isMultiPlay) {
				resultMultiObj.SetActive (true);
			} else {
				uiManager.ShowResult ();
			}
		}
	}

	/// <summary>
	/// Saves the group with the limit time from the server reply.
	/// </summary>
	private void RespSelectBirdGroupSuccess (string json) {
		JSONObject rootJson = new JSONObject (json);
		string endTime = rootJson["limit_time"].str;
		GameData.Instance.save.SaveBirdGroup (endTime);
		Debug.Log ("RespSelectBirdGroupSuccess");
		Debug.LogWarning ("endTime = " + endTime);
	}
	
	private void RespSelectBirdGroupError (string json) {
		GameData.Instance.save.SaveBirdGroup ("0");
		Debug.Log ("RespSelectBirdGroupError");
	}

	/// <summary>
	/// Logo chain, step 1, runs 0.5 seconds after Logo. It fades in and schedules step 2 at 0.95
	/// seconds. It also starts ad initialization attempts every 1.5 seconds, the Game Center login
	/// at 2 seconds and AdMob at 4.5 seconds.
	/// </summary>
	private void AfterLogo1 () {
		fade.Init (Fade.FadeValue.FadeIn, Color.black, 0.0f, 1f, 1f);
		Invoke ("AfterLogo2", 0.95f);
		unityAdsRepeatCnt = 0;
		InvokeRepeating ("InitUnityAds", 1.5f, 1.5f);

		Invoke ("LoginGameCenter", 2f);
		Invoke ("InitAdmob", 4.5f);
	}

	/// <summary>
	/// Step 2 fades in again and swaps in the second logo texture; step 3 follows 0.95 seconds
	/// later.
	/// </summary>
	private void AfterLogo2 () {
		fade.Init (Fade.FadeValue.FadeIn, Color.black, 0.0f, 1f, 1f);
		logoSprite.color = Color.black;
		logoTexture.mainTexture = Resources.Load ("Logo/246_logo", typeof(Texture2D)) as Texture2D;
		logoTexture.material.mainTexture = logoTexture.mainTexture;
		Invoke ("AfterLogo3", 0.95f);
	}
	
	/// <summary>
	/// Step 3 hides the logo and sends the login, and both of its callbacks open the title.
	/// </summary>
	private void AfterLogo3 () {
		logoTexture.enabled = false;
		BGProtocol.Instance.ReqLogin (RespLoginSuccess, RespLoginError);
	}
	
	/// <summary>
	/// Resets one run. It counts the run by mode and zeroes every per-run stat, then initializes
	/// the bird, background, objects, obstacles and HUD in that order and shows zero coins.
	/// </summary>
	public void InitGame () {
		if (GameManager.isMultiPlay) {
			playGameMultiCnt++;
		} else {
			playGameSingleCnt++;
		}
		
		GameManager.gamePlayState = GamePlayState.Nothing;
		
		endPlayingTime = 0.0f;
		
		GameData.Instance.gamePlay.revivalNum = 0;
		GameData.Instance.gamePlay.jewel = 0;
		GameData.Instance.gamePlay.coin = 0;
		GameData.Instance.gamePlay.infectNum = 0;
		GameData.Instance.gamePlay.moveDistance = 0;
		GameData.Instance.gamePlay.crashNum = 0;
		GameData.Instance.gamePlay.crashHunterNum = 0;
		GameData.Instance.gamePlay.noCrashMoveDistance = 0;
		GameData.Instance.gamePlay.playTime = 0.0f;
		GameData.Instance.gamePlay.getBoosterNum = 0;
		GameData.Instance.gamePlay.deadNum = 0;
		
		isBonusStage = false;
		
		revivalUseJewelCnt = 0;
		revivalUseAdCnt = 0;
		
		tempTime = 0;

		birdManager.Init ();
		background.Init ();
		objectManager.Init ();
		obstacle.Init ();
		uiManager.Init ();
		uiManager.SetCoin (GameData.Instance.gamePlay.coin);
	}
	
	/// <summary>
	/// Going to the background pauses the run unless an ad is showing, and schedules local
	/// notification 2 after GAMEOVER_PUSH_TIME_MIN * 60, so a value of 30 gives 1800. Coming back
	/// re-initializes the network. On the title screen, the free-coin button is rechecked in both
	/// directions.
	/// </summary>
	void OnApplicationPause (bool flag) {
		if (flag) {
			if (!GameManager.isShowAd) {
				PauseGame ();
			}
			LocalNotificationManager.SendNotification (2, GameData.Basic.GAMEOVER_PUSH_TIME_MIN * 60, "BirdVsZombie", GameData.Instance.basic.gamePushStr, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "app_icon");
		} else {
			Immortal<NetworkUtil>.instance.Init ();
			// The music paused above plays on, unless an ad had the focus or a run waits in its
			// pause menu.
			if (!GameManager.isShowAd && GameManager.gamePlayState != GamePlayState.Pause) {
				ResumeBgm ();
			}
		}
		
		if (GameManager.gameState == GameState.Title) {
			CheckFreeCoin ();
		}
	}

	/// <summary>
	/// Quitting stops the music and schedules the same notification.
	/// </summary>
	void OnApplicationQuit () {
		StopBgm ();
		LocalNotificationManager.SendNotification (2, GameData.Basic.GAMEOVER_PUSH_TIME_MIN * 60, "BirdVsZombie", GameData.Instance.basic.gamePushStr, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "app_icon");
	}
	
	/// <summary>
	/// Pauses the music first, even when the run then keeps going. In Play it pauses only in active
	/// states, and in a bonus stage only while its play part runs. Multiplayer pauses from any
	/// state except Pause and turns the pause into an error popup that ends multiplayer.
	/// </summary>
	public void PauseGame () {
		PauseBgm ();
		if (GameManager.gameState == GameState.Title) {
		} else if (GameManager.gameState == GameState.Play) {
				
			bool isBranch = false;
			switch (GameManager.gamePlayState) {
			case GamePlayState.PreStart:
			case GamePlayState.Start:
			case GamePlayState.Play:
			case GamePlayState.Loading:
				isBranch = true;
				break;
			case GamePlayState.BonusStage:
				if (GameManager.bonusPlayState == BonusPlayState.Play) {
					isBranch = true;
				}
				break;
			}
				
			if (GameManager.isMultiPlay && GameManager.gamePlayState != GamePlayState.Pause) {
				isBranch = true;
			}
				
			if (isBranch == false) {
				return;
			}
				
			GameManager.gameProcessor.PlaySound (SoundKind.Button);
				
			// Saved so ResumeGame can return to it and a paused bonus stage can be ended.
			beforeGamePlayState = GameManager.gamePlayState;
			GameManager.gamePlayState = GamePlayState.Pause;
			if (GameManager.isMultiPlay) {
				GameManager.isMultiPlay = false;
				SetConfirmPopup (GameUtil.GetTextFormatValue("network_error", string.Empty), PopupKind.MultiplayError);
			} else {
				pauseObj.SetActive (true);
			}
			
			birdManager.Pause ();
		}

	}
	
	/// <summary>
	/// Works only from Pause. It restores the saved state, hides the menu, resumes the bird and the
	/// music, and restarts the booster sound if the restored state is Play and the bird is still
	/// boosting.
	/// </summary>
	public void ResumeGame () {
		if (GameManager.gamePlayState != GamePlayState.Pause) {
			return;
		}
		
		GameManager.gamePlayState = beforeGamePlayState;
		pauseObj.SetActive (false);
		birdManager.Resume ();
		ResumeBgm ();
		if (GameManager.gamePlayState == GamePlayState.Play && birdManager.nowBoosting) {
			PlaySound (SoundKind.Booster);
		}
	}
	
	/// <summary>
	/// Per-run totals that GoResult adds to the save; AddCoin also updates the HUD.
	/// </summary>
	public void AddJewel (int num) {
		GameData.Instance.gamePlay.jewel += num;
	}

	public void AddCoin (int num) {
		GameData.Instance.gamePlay.coin += num;
		uiManager.SetCoin (GameData.Instance.gamePlay.coin);
	}

	/// <summary>
	/// Countdown helpers: SetTime loads a value, and IsPastTime subtracts this frame's time and
	/// returns true at zero or below. Example: 0.5 at 60 frames per second runs out after about 30
	/// frames.
	/// </summary>
	public void SetTime (ref float time, float plusTime) {
		time = plusTime;
	}

	public bool IsPastTime (ref float time) {
		time = time - Time.deltaTime;
		if (time <= 0) {
			return true;
		}
		return false;
	}
}
