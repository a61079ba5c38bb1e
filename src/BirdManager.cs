using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's bird. Sits on "Bird" under the GameProcessor's object; its sprite child carries
/// Bird.cs, which reports every trigger here. A tap makes it fly up and it falls otherwise. It
/// owns the run's speed (GameManager.LAYER_SPEED), the distance checks, pickups, hits, revival and
/// the hand-over to and from the bonus stage.
/// </summary>
public class BirdManager : MonoBehaviour {
	/// <summary>
	/// Pickups made while the bird comes back (state Nothing, magnet on); they are handed out once
	/// play goes on.
	/// </summary>
	public enum RevivalGetItem {
		Booster,
		Shield,
		BonusStage,
	}

	// flight, in unscaled screen units per second (times gameDyScale)
	private const float JUMP_SPEED = 650f;
	private const float GRAVITY = 2000f;
	private const float MAX_FALL_SPEED = 900f;
	private const float ANGLE_PER_SPEED = 0.04f;
	private const float MAX_ANGLE = 30f;
	private const float TOP_Y = 290f;
	private const float BOTTOM_Y = -280f;
	private const float HOME_X = 284f;			// a quarter screen from the centre, facing the way the bird flies
	private const float OPENING_START_X = 668f;	// behind the screen edge, where the opening run-in starts

	private const float DIE_TIME = 1.0f;					// die animation before End
	private const float REVIVAL_MAGNET_TIME = 1.0f;			// magnet on while the bird comes back
	private const float REVIVAL_UNBEATABLE_TIME = 3.0f;
	private const float HIT_UNBEATABLE_TIME = 1.5f;		// after a shield or a life took a hit
	private const float BOOSTER_AFTER_TIME = 1.0f;			// hits still pass once the boost speed ends
	private const float GO_BONUS_STAGE_TIME = 1.0f;		// the word lights up before the bonus stage
	private const float SEND_POS_TIME = 0.1f;
	private const float SMOG_SAMPLE_TIME = 0.75f;
	private const float RESULT_CHECK_TIME = 0.5f;
	private const int ITEM_BOOSTER_METER = 100;

	// bonus letters in UIManager order (Sprite (0) .. Sprite (2))
	private string[] bonusAlphabetName = new string[] { "bonus_A_001", "bonus_F_001", "bonus_B_001" };
	private bool[] isGetBonusAlphabet = new bool[3];

	[HideInInspector]
	public bool isShield;
	[HideInInspector]
	public bool isUnbeatable;
	[HideInInspector]
	public bool isItemBooster;	// hits and humans pass while set
	[HideInInspector]
	public bool isItemSmog;		// the smog, not the bird, infects humans
	[HideInInspector]
	public bool nowBoosting;	// the boost speed is on
	[HideInInspector]
	public bool isGoBonusStage;
	[HideInInspector]
	public string tempBonusAlphabet;
	[HideInInspector]
	public int warningBlockIndex;

	[HideInInspector]
	public GameObject bounsUp2Obj;
	[HideInInspector]
	public GameObject bounsDown1Obj;

	[HideInInspector]
	public int itemLife;
	[HideInInspector]
	public int itemLifeLimit;

	public GameObject coinRewardPrefabObj;
	public GameObject warningPrefabObj;

	private GameObject birdSpriteObj;
	private UISprite birdSprite;
	private UISprite shadowSprite;
	private CircleCollider2D birdCollider;
	private Bird bird;

	private GameObject dieAniObj;
	private GameObject revivalObj;
	private GameObject boosterObj;
	private GameObject shieldObj;
	private GameObject magneticObj;
	private GameObject smogObj;
	private Smog smog;

	private BirdSmog birdSmog;
	private PrefabSpawner coinRewardPrefabSpawner;
	private PrefabSpawner warningPrefabSpawner;

	private BirdInfo birdInfo;
	private BirdKind birdKind;
	private float birdKindValue;

	private int dirSign;	// 1 when the world scrolls right (the bird flies left), else -1
	private float homeX;
	private float velocity;
	private float angle;
	private float hoverTime;

	private float unbeatableTime;
	private float alphaValue;
	private bool alphaFlag;

	private int boosterEndMeter;
	private bool isGateBooster;
	private float boosterAfterTime;

	private bool isPassStartLine;
	private int lastCrashMeter;
	private int nextCreateMeter;
	private int highMoveDistance;
	private bool isNoticeBest;
	private float speedUpTime;

	private float dieTime;
	private bool isRevivalWait;
	private float revivalTime;
	private bool isRevivalStart;

	private bool isWaitBonusStage;
	private float goBonusTime;

	private float beforeY;
	private float smogTime;
	private float sendPosTime;
	private float resultCheckTime;
	private float pauseLayerSpeed;

	private string crashObjectTag;

	// magnet pickups waiting for play, with the letter of each bonus pickup
	private List<RevivalGetItem> magneticItem = new List<RevivalGetItem>();
	private List<string> magneticAlphabet = new List<string>();

	private Vector3 tempVector3 = Vector3.zero;

	void Awake() {
		birdSpriteObj = transform.FindChild("Sprite (bird)").gameObject;
		birdSprite = birdSpriteObj.GetComponent<UISprite>();
		birdCollider = birdSpriteObj.GetComponent<CircleCollider2D>();
		bird = birdSpriteObj.GetComponent<Bird>();
		dieAniObj = birdSpriteObj.transform.FindChild("Bird_Die").gameObject;

		shadowSprite = transform.FindChild("Sprite (shadow)").GetComponent<UISprite>();
		revivalObj = transform.FindChild("EF_Revive").gameObject;
		boosterObj = transform.FindChild("Booster").gameObject;
		shieldObj = transform.FindChild("Shield").gameObject;
		magneticObj = transform.FindChild("Magnetic").gameObject;
		smogObj = transform.FindChild("Smog").gameObject;
		smog = smogObj.GetComponent<Smog>();
		coinRewardPrefabSpawner = transform.FindChild("CoinReward").GetComponent<PrefabSpawner>();

		birdSmog = transform.parent.FindChild("BirdSmoke").GetComponent<BirdSmog>();
		warningPrefabSpawner = transform.parent.FindChild("Warning").GetComponent<PrefabSpawner>();
		bounsUp2Obj = transform.parent.FindChild("EF_Bonus_Up2").gameObject;
		bounsDown1Obj = transform.parent.FindChild("EF_Bonus_Down1").gameObject;
	}

	void Start() {
		transform.localScale = new Vector3(GameManager.gameDyScale, GameManager.gameDyScale, 1.0f);

		bounsUp2Obj.SetActive(false);
		bounsDown1Obj.SetActive(false);

		coinRewardPrefabSpawner.Initialize();
		warningPrefabSpawner.Initialize();
	}

	void Update() {
		GameManager.birdX = transform.localPosition.x;

		if (GameManager.gameState != GameState.Play) {
			return;
		}

		float dt = Time.deltaTime;
		bool isShootSmog = false;

		switch (GameManager.gamePlayState) {
		case GamePlayState.Opening2:
			// run-in from behind the screen edge to the home spot
			tempVector3 = transform.localPosition;
			tempVector3.x = Mathf.Lerp(tempVector3.x, homeX, 3f * dt);
			transform.localPosition = tempVector3;
			Hover(dt);
			break;
		case GamePlayState.PreStart:
			GameManager.gameProcessor.uiManager.ShowTouchMessage();
			Hover(dt);
			break;
		case GamePlayState.Start:
			ChangeGamePlayState(GamePlayState.Play, isRevivalStart);
			break;
		case GamePlayState.Play:
			MoveBird(dt);
			CheckUnbeatable(dt);
			CheckBoosterAfter(dt);
			isShootSmog = true;

			if (isWaitBonusStage) {
				goBonusTime -= dt;
				if (goBonusTime <= 0f) {
					isWaitBonusStage = false;
					GameManager.gameProcessor.objectManager.InitBonusStage();
				}
			}
			break;
		case GamePlayState.BonusStage:
			if (GameManager.bonusPlayState == BonusPlayState.Play) {
				MoveBird(dt);
				isShootSmog = true;
			}
			break;
		case GamePlayState.PreEnd:
			// the die animation plays while the bird drops
			MoveBird(dt);
			dieTime -= dt;
			if (dieTime <= 0f) {
				GameManager.gamePlayState = GamePlayState.End;
			}
			break;
		case GamePlayState.Nothing:
			if (isRevivalWait) {
				revivalTime -= dt;
				if (revivalTime <= 0f) {
					isRevivalWait = false;
					magneticObj.SetActive(false);
					ChangeGamePlayState(GamePlayState.PreStart, true);
				}
			}
			break;
		case GamePlayState.PreResult_Multi:
			// the match is over; the result shows once the lobby holds both results
			resultCheckTime += dt;
			if (resultCheckTime >= RESULT_CHECK_TIME) {
				resultCheckTime = 0f;
				if (GameManager.gameProcessor.lobby.IsGoResultMulti()) {
					GameManager.gamePlayState = GamePlayState.Result;
					GameManager.gameProcessor.GoResult();
				}
			}
			break;
		}

		// the other player sees this bird
		if (GameManager.isMultiPlay && GameManager.gamePlayState != GamePlayState.Result) {
			sendPosTime += dt;
			if (sendPosTime >= SEND_POS_TIME) {
				sendPosTime = 0f;
				GameCenterSingleton.Instance.SendMessageBirdPos(NetworkProtocol.BirdPos, transform.localPosition.x, transform.localPosition.y, angle, GameManager.moveMeter);
			}
		}

		// the trail comes last in the frame
		if (isShootSmog) {
			ShootSmog(dt);
		}
	}

	/**
	 * 초기화: Init() for a run or the title, Init(false) when the title only changes the bird.
	 * **/
	public void Init(bool isPlay = true) {
		// the saved group decides which way the world scrolls
		if (GameData.Instance.save.birdGroup == BirdGroup.Cure) {
			GameManager.birdDirection = BirdDirection.Right;
		} else {
			GameManager.birdDirection = BirdDirection.Left;
		}
		dirSign = (GameManager.birdDirection == BirdDirection.Right) ? 1 : -1;
		GameManager.moveDir = dirSign;
		homeX = HOME_X * GameManager.gameDyScale * dirSign;

		SetBirdInfo();

		StopBooster();
		isShield = false;
		isUnbeatable = false;
		isGoBonusStage = false;
		isWaitBonusStage = false;
		isRevivalWait = false;
		velocity = 0f;
		angle = 0f;
		hoverTime = 0f;

		transform.localPosition = GetTempVector3(homeX, 0f, 0f);
		birdSpriteObj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		birdSprite.enabled = true;
		birdSprite.alpha = 1f;
		shadowSprite.enabled = true;
		dieAniObj.SetActive(false);
		revivalObj.SetActive(false);
		boosterObj.SetActive(false);
		shieldObj.SetActive(false);
		magneticObj.SetActive(false);

		if (isPlay) {
			InitPlay();
		}

		DisableSmog();
	}

	// The run's values, counters, lives and bonus letters.
	void InitPlay() {
		GameManager.LAYER_SPEED = 0f;
		GameManager.SET_PLAY_LAYER_SPEED = GameManager.SET_BASIC_LAYER_SPEED;
		GameManager.isGameStart = false;
		GameManager.moveDistance = 0f;
		GameManager.moveMeter = 0;
		GameManager.revivalCnt = 0;
		GameManager.moveBonusTotalDistance = 0f;
		GameManager.moveBonusDistance = 0f;
		GameManager.moveBonusMeter = 0;
		GameManager.bonusPlayState = BonusPlayState.Nothing;

		isPassStartLine = false;
		lastCrashMeter = 0;
		nextCreateMeter = 0;
		isNoticeBest = false;
		highMoveDistance = GameData.Instance.gamePlay.LoadHighMoveDistance();
		speedUpTime = 0f;
		isRevivalStart = false;
		warningBlockIndex = -1;
		tempBonusAlphabet = string.Empty;
		crashObjectTag = string.Empty;
		magneticItem.Clear();
		magneticAlphabet.Clear();
		for (int i = 0; i < isGetBonusAlphabet.Length; i++) {
			isGetBonusAlphabet[i] = false;
		}
		beforeY = 0f;
		smogTime = 0f;
		sendPosTime = 0f;
		resultCheckTime = 0f;

		// lives: the basic two, more for a life bird, all full at the start
		itemLifeLimit = GameManager.LIFE_BASIC;
		if (birdKind == BirdKind.Life) {
			itemLifeLimit += (int)birdKindValue;
		}
		if (itemLifeLimit > GameManager.LIFE_LIMIT) {
			itemLifeLimit = GameManager.LIFE_LIMIT;
		}
		itemLife = itemLifeLimit;

		UIManager uiManager = GameManager.gameProcessor.uiManager;
		uiManager.InitLife(itemLifeLimit);
		uiManager.SetLife(itemLife, -1, itemLifeLimit);
		uiManager.SetBonusAlphabet(-1);
		uiManager.SetBonusLight(false);
		uiManager.BonusAlphabetFill(0f);
		uiManager.EndTouchMessage();
	}

	/**
	 * 선택한 새 셋팅 (sprite, collider, booster position, kind)
	 * **/
	void SetBirdInfo() {
		if (GameData.Instance.save.birdGroup == BirdGroup.Cure) {
			birdInfo = GameManager.setBirdInfo.cureBirdInfo[GameData.Instance.save.selectCureBird];
			birdSprite.flip = UIBasicSprite.Flip.Horizontally;
			revivalObj.transform.localRotation = Quaternion.Euler(0, 180, 0);
		} else {
			birdInfo = GameManager.setBirdInfo.infectBirdInfo[GameData.Instance.save.selectInfectBird];
			birdSprite.flip = UIBasicSprite.Flip.Nothing;
			revivalObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
		}

		// In multiplayer every bird plays as a basic one, as the other player's bird does.
		birdKind = GameManager.isMultiPlay ? BirdKind.Basic : birdInfo.birdKind;
		birdKindValue = birdInfo.birdKindValue;

		birdSprite.spriteName = birdInfo.spriteName;
		// The animation takes its base name from the new sprite.
		bird.Init();
		birdSprite.MakePixelPerfect();

		birdCollider.offset = new Vector2(birdInfo.circleCollider.x, birdInfo.circleCollider.y);
		birdCollider.radius = birdInfo.circleCollider.z;

		boosterObj.transform.localPosition = GetTempVector3(birdInfo.boosterPos.x, birdInfo.boosterPos.y, 0f);

		// a smog bird infects with a wider smog, its kind value being the scale
		isItemSmog = (birdKind == BirdKind.Smog);
		smogObj.SetActive(isItemSmog);
		if (isItemSmog) {
			smog.Init(birdKindValue);
			smogObj.transform.localScale = GetTempVector3(birdKindValue, birdKindValue, 1f);
		}
	}

	/**
	 * 오프닝 준비 (the cloud covers the screen)
	 * **/
	public void ReadyOpening() {
		GameManager.gamePlayState = GamePlayState.Opening1;
		GameManager.LAYER_SPEED = GameManager.SET_PLAY_LAYER_SPEED;

		transform.localPosition = GetTempVector3(OPENING_START_X * GameManager.gameDyScale * dirSign, 0f, 0f);
		GameManager.gameProcessor.uiManager.SetActiveInGame(false);

		if (GameManager.isMultiPlay) {
			GameManager.gameProcessor.lobby.SetUserPosInit();
		}

		if (GameData.Instance.save.birdGroup == BirdGroup.Cure) {
			GameManager.gameProcessor.PlaySound(SoundKind.CureOpening);
		}
	}

	/**
	 * 오프닝 시작 (the cloud has gone): the map comes in and the bird runs in to its spot
	 * **/
	public void StartOpening() {
		GameManager.gamePlayState = GamePlayState.Opening2;
		GameManager.LAYER_SPEED = GameManager.SET_PLAY_LAYER_SPEED;
	}

	/**
	 * 플레이 상태 변경: PreStart waits for a tap, Start begins the music, Play lets the bird fly.
	 * isRevival tells a start after a revival from the run's first start.
	 * **/
	public void ChangeGamePlayState(GamePlayState playState, bool isRevival) {
		switch (playState) {
		case GamePlayState.PreStart:
			// ObjectManager may ask again on the following frames
			if (GameManager.gamePlayState == GamePlayState.PreStart) {
				return;
			}
			isRevivalStart = isRevival;
			GameManager.gamePlayState = GamePlayState.PreStart;
			GameManager.LAYER_SPEED = 0f;
			velocity = 0f;
			hoverTime = 0f;
			transform.localPosition = GetTempVector3(homeX, transform.localPosition.y, 0f);
			GameManager.gameProcessor.uiManager.SetActiveInGame(true);
			break;
		case GamePlayState.Start:
			isRevivalStart = isRevival;
			GameManager.gamePlayState = GamePlayState.Start;
			GameManager.gameProcessor.uiManager.EndTouchMessage();
			GameManager.gameProcessor.PlayBgmSound(SoundKind.GameBgm);
			break;
		case GamePlayState.Play:
			GameManager.gamePlayState = GamePlayState.Play;
			GameManager.LAYER_SPEED = nowBoosting ? GameManager.SET_BOOST_LAYER_SPEED : GameManager.SET_PLAY_LAYER_SPEED;
			GiveMagneticItem();
			break;
		default:
			GameManager.gamePlayState = playState;
			break;
		}
	}

	/**
	 * 터치 처리
	 * **/
	public void GameTouch(Camera cam, Vector3 touchPosition, int touchInfoIndex, ref TouchInfo touchInfo) {
		if (touchInfo.state == TouchState.Began) {
			switch (GameManager.gamePlayState) {
			case GamePlayState.PreStart:
				ChangeGamePlayState(GamePlayState.Start, isRevivalStart);
				Jump();
				break;
			case GamePlayState.Play:
				// the booster flies the bird by itself
				if (!nowBoosting) {
					Jump();
				}
				break;
			case GamePlayState.BonusStage:
				if (GameManager.bonusPlayState == BonusPlayState.Play) {
					Jump();
				}
				break;
			}
		}

		if (touchInfo.state == TouchState.End) {
			touchInfo.Initialize();
		}
	}

	void Jump() {
		velocity = JUMP_SPEED * GameManager.gameDyScale;
		GameManager.gameProcessor.PlaySound(SoundKind.Jump);
	}

	void MoveBird(float dt) {
		float scale = GameManager.gameDyScale;
		tempVector3 = transform.localPosition;

		if (nowBoosting) {
			velocity = 0f;
			// the gate booster takes the bird through the middle of the gate
			if (isGateBooster) {
				tempVector3.y = Mathf.Lerp(tempVector3.y, 0f, 5f * dt);
			}
		} else {
			velocity -= GRAVITY * scale * dt;
			if (velocity < -MAX_FALL_SPEED * scale) {
				velocity = -MAX_FALL_SPEED * scale;
			}
			tempVector3.y += velocity * dt;
		}

		if (tempVector3.y > TOP_Y * scale) {
			tempVector3.y = TOP_Y * scale;
			velocity = 0f;
		} else if (tempVector3.y < BOTTOM_Y * scale) {
			tempVector3.y = BOTTOM_Y * scale;
			velocity = 0f;
		}
		transform.localPosition = tempVector3;

		// nose up while rising, mirrored by the way the bird faces
		angle = Mathf.Clamp(velocity / scale * ANGLE_PER_SPEED, -MAX_ANGLE, MAX_ANGLE) * -dirSign;
		birdSpriteObj.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
	}

	void Hover(float dt) {
		hoverTime += dt;
		tempVector3 = transform.localPosition;
		tempVector3.y = Mathf.Sin(hoverTime * 4f) * 10f * GameManager.gameDyScale;
		transform.localPosition = tempVector3;
		angle = 0f;
		birdSpriteObj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
	}

	/**
	 * 연막: a trail by the bird's kind, the booster's while boosting
	 * **/
	void ShootSmog(float dt) {
		// Every 0.75 s the current height is sampled into beforeY.
		smogTime += dt;
		if (smogTime >= SMOG_SAMPLE_TIME) {
			smogTime -= SMOG_SAMPLE_TIME;
			beforeY = transform.localPosition.y;
		}
		birdSmog.ShootSmog(transform.localPosition, beforeY, nowBoosting ? BirdKind.Booster : birdKind);
	}

	public void DisableSmog() {
		birdSmog.DisableAllSmog();
	}

	/**
	 * 이동거리 체크: called each frame of play once the start line is passed
	 * **/
	public void CheckMoveDistance() {
		int meter = GameManager.moveMeter;

		// the first call comes as the bird passes the start line
		if (!isPassStartLine) {
			isPassStartLine = true;
			lastCrashMeter = meter;
			nextCreateMeter = meter + (int)birdKindValue;
			GameManager.gameProcessor.PlaySound(SoundKind.StartLine);
			if (birdKind == BirdKind.Booster) {
				GetItemBooster((int)birdKindValue, false, true);
			}
		}

		// quest: the longest stretch flown without a crash
		if (meter - lastCrashMeter > GameData.Instance.gamePlay.noCrashMoveDistance) {
			GameData.Instance.gamePlay.noCrashMoveDistance = meter - lastCrashMeter;
		}

		// notice: the best distance is passed
		if (!isNoticeBest && highMoveDistance > 0 && meter > highMoveDistance) {
			isNoticeBest = true;
			GameManager.gameProcessor.PlaySound(SoundKind.ItemNotice);
		}

		// creator birds make a coin or a booster every kind value meters
		if ((birdKind == BirdKind.CoinCreater || birdKind == BirdKind.BoosterCreater) && meter >= nextCreateMeter) {
			nextCreateMeter = meter + (int)birdKindValue;
			if (birdKind == BirdKind.CoinCreater) {
				GameManager.gameProcessor.objectManager.AddCoinToObject(gameObject);
			} else if (!isGoBonusStage) {
				GetItemBooster(ITEM_BOOSTER_METER, false, true);
			}
		}

		if (nowBoosting && meter >= boosterEndMeter) {
			EndBoosting();
		}

		// speed up every CHECK_SPEED_UP_TIME seconds of play
		speedUpTime += Time.deltaTime;
		if (speedUpTime >= GameManager.CHECK_SPEED_UP_TIME) {
			speedUpTime -= GameManager.CHECK_SPEED_UP_TIME;
			GameManager.SET_PLAY_LAYER_SPEED += GameManager.LAYER_SPEED_UP_VALUE;
			if (!nowBoosting) {
				GameManager.LAYER_SPEED = GameManager.SET_PLAY_LAYER_SPEED;
			}
		}
	}

	/**
	 * 코인 획득: Coin, Coin50, Coin100
	 * **/
	public void CoinReward(GameObject coinObj, string tag, bool isMagnetic) {
		int num = 1;
		if (tag == "Coin50") {
			num = 50;
		} else if (tag == "Coin100") {
			num = 100;
		}
		GameManager.gameProcessor.AddCoin(num);

		// a "+n" label drifts off from the bird; magnet pickups come without it
		if (!isMagnetic) {
			GameObject rewardObj = coinRewardPrefabSpawner.Spawn(coinRewardPrefabObj, Vector3.zero, new Quaternion(0f, 0f, 0f, 0f));
			rewardObj.GetComponent<CoinReward>().Init(num);
		}
	}

	public void GetJewel() {
		GameManager.gameProcessor.AddJewel(1);
	}

	/**
	 * 감염 (or cure, for the cure group): humans, and hunters touched with a shield
	 * **/
	public void HumanInfection(GameObject obj, string tag) {
		GameData.Instance.gamePlay.infectNum++;
		GameManager.gameProcessor.uiManager.SetInfectedNum(GameData.Instance.gamePlay.infectNum);
		GameManager.gameProcessor.PlaySound(SoundKind.Infect);

		if (tag == "Hunter") {
			obj.GetComponent<Hunter>().Infected();
		} else {
			obj.GetComponent<Human>().Infected();
		}
	}

	/**
	 * 충돌 기록: every hit counts, also one a shield or a life takes
	 * **/
	public void SetCrashObject(string tag) {
		crashObjectTag = tag;
		GameData.Instance.gamePlay.crashNum++;
		if (tag == "Hunter" || tag == "Bullet") {
			GameData.Instance.gamePlay.crashHunterNum++;
		}
		lastCrashMeter = GameManager.moveMeter;
	}

	/**
	 * 충돌 사망: the die animation, then End (GameProcessor goes on to game over or result)
	 * **/
	public void CrashObject(GameObject obj, string tag) {
		GameData.Instance.gamePlay.deadNum++;

		StopBooster();
		isWaitBonusStage = false;
		isUnbeatable = false;
		birdSprite.alpha = 1f;
		velocity = 0f;

		GameManager.LAYER_SPEED = 0f;
		GameManager.gamePlayState = GamePlayState.PreEnd;
		dieTime = DIE_TIME;

		dieAniObj.SetActive(true);
		shadowSprite.enabled = false;
		GameManager.gameProcessor.uiManager.EndTouchMessage();
		GameManager.gameProcessor.PlaySound(SoundKind.Die);
		Debug.Log("CrashObject - " + crashObjectTag + " / " + tag);
	}

	/**
	 * 부활: after jewels, an ad or the roulette (and after each crash in multiplayer)
	 * **/
	public void Revival() {
		GameManager.revivalCnt++;
		GameData.Instance.gamePlay.revivalNum++;

		StopBooster();
		velocity = 0f;
		angle = 0f;
		transform.localPosition = GetTempVector3(homeX, 0f, 0f);
		birdSpriteObj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		dieAniObj.SetActive(false);
		birdSprite.enabled = true;
		shadowSprite.enabled = true;

		// restarts the revive effect
		revivalObj.SetActive(false);
		revivalObj.SetActive(true);
		GameManager.gameProcessor.PlaySound(SoundKind.Revival);
		SetUnbeatable(true, REVIVAL_UNBEATABLE_TIME);

		GetRouletteItem();

		// the magnet pulls in the items around the bird while it comes back
		GameManager.gamePlayState = GamePlayState.Nothing;
		magneticObj.SetActive(true);
		isRevivalWait = true;
		revivalTime = REVIVAL_MAGNET_TIME;
	}

	// The roulette's prize comes with the revival; jewel revivals set it to Nothing.
	void GetRouletteItem() {
		Roulette roulette = GameManager.gameProcessor.roulette;
		if (!GameManager.isMultiPlay) {
			switch (roulette.getItem) {
			case Roulette.Item.Life:
				GetItemLife(true);
				break;
			case Roulette.Item.Jewel:
				GameManager.gameProcessor.AddJewel(Roulette.JEWEL_NUM_ROULETTE);
				break;
			case Roulette.Item.Booster:
				AddItemByMagnetic(RevivalGetItem.Booster);
				break;
			case Roulette.Item.Coin:
				GameManager.gameProcessor.AddCoin(Roulette.COIN_NUM_ROULETTE);
				break;
			case Roulette.Item.Shield:
				GetItemShield();
				break;
			}
		}
		roulette.getItem = Roulette.Item.Nothing;
	}

	/**
	 * 아이템: shield, life, booster
	 * **/
	public void GetItemShield() {
		isShield = true;
		shieldObj.SetActive(true);
		GameManager.gameProcessor.PlaySound(SoundKind.GetItem);
	}

	public void UseItemShield() {
		isShield = false;
		shieldObj.SetActive(false);
		SetUnbeatable(true, HIT_UNBEATABLE_TIME);
	}

	public void GetItemLife(bool isSound) {
		if (itemLife < itemLifeLimit) {
			itemLife++;
			GameManager.gameProcessor.uiManager.SetLife(itemLife, itemLife - 1, itemLifeLimit);
			GameManager.gameProcessor.uiManager.ActionObjLife(itemLife - 1, true);
		}
		if (isSound) {
			GameManager.gameProcessor.PlaySound(SoundKind.GetItemLife);
		}
	}

	/// <summary>
	/// Spends a life on a hit; false when none is left, and the bird crashes.
	/// </summary>
	public bool UseItemLife() {
		if (itemLife <= 0) {
			return false;
		}
		itemLife--;
		GameManager.gameProcessor.uiManager.SetLife(itemLife, -1, itemLifeLimit);
		GameManager.gameProcessor.uiManager.ActionObjLife(itemLife, false);
		SetUnbeatable(true, HIT_UNBEATABLE_TIME);
		return true;
	}

	/// <summary>
	/// Boosts for meter meters more; a second booster extends the first. isGate flies the bird
	/// through the middle of the gate, isSound starts the booster sound.
	/// </summary>
	public void GetItemBooster(int meter, bool isGate, bool isSound) {
		bool wasBoosting = nowBoosting;
		int endMeter = GameManager.moveMeter + meter;
		if (!wasBoosting || endMeter > boosterEndMeter) {
			boosterEndMeter = endMeter;
		}
		isGateBooster = isGate || (wasBoosting && isGateBooster);

		isItemBooster = true;
		nowBoosting = true;
		boosterAfterTime = 0f;
		velocity = 0f;
		boosterObj.SetActive(true);
		GameManager.LAYER_SPEED = GameManager.SET_BOOST_LAYER_SPEED;

		// GameProcessor repeats the sound while nowBoosting
		if (isSound && !wasBoosting) {
			GameManager.gameProcessor.PlaySound(SoundKind.Booster);
		}
	}

	// The boost speed ends; hits still pass for a moment.
	void EndBoosting() {
		nowBoosting = false;
		isGateBooster = false;
		boosterObj.SetActive(false);
		GameManager.LAYER_SPEED = GameManager.SET_PLAY_LAYER_SPEED;
		boosterAfterTime = BOOSTER_AFTER_TIME;
	}

	void CheckBoosterAfter(float dt) {
		if (isItemBooster && !nowBoosting) {
			boosterAfterTime -= dt;
			if (boosterAfterTime <= 0f) {
				isItemBooster = false;
			}
		}
	}

	void StopBooster() {
		nowBoosting = false;
		isItemBooster = false;
		isGateBooster = false;
		boosterAfterTime = 0f;
		boosterObj.SetActive(false);
	}

	/**
	 * 자석 아이템: kept until play goes on
	 * **/
	public void AddItemByMagnetic(RevivalGetItem item) {
		magneticItem.Add(item);
		magneticAlphabet.Add(item == RevivalGetItem.BonusStage ? tempBonusAlphabet : string.Empty);
	}

	void GiveMagneticItem() {
		for (int i = 0; i < magneticItem.Count; i++) {
			switch (magneticItem[i]) {
			case RevivalGetItem.Booster:
				GetItemBooster(ITEM_BOOSTER_METER, false, true);
				break;
			case RevivalGetItem.Shield:
				// A second shield becomes an extra life, as with a shield picked up in play.
				if (isShield) {
					GetItemLife(true);
				} else {
					GetItemShield();
				}
				break;
			case RevivalGetItem.BonusStage:
				tempBonusAlphabet = magneticAlphabet[i];
				GetBonusAlphabet();
				break;
			}
		}
		magneticItem.Clear();
		magneticAlphabet.Clear();
	}

	void SetUnbeatable(bool isFlag, float time) {
		if (isFlag && isUnbeatable && unbeatableTime > time) {
			return;
		}
		isUnbeatable = isFlag;
		unbeatableTime = time;
		alphaValue = 1.0f;
		alphaFlag = false;
		birdSprite.alpha = 1.0f;
	}

	// Counted in play only; the bird blinks meanwhile.
	void CheckUnbeatable(float dt) {
		if (!isUnbeatable) {
			return;
		}
		unbeatableTime -= dt;
		if (unbeatableTime <= 0f) {
			isUnbeatable = false;
			birdSprite.alpha = 1.0f;
			return;
		}
		if (alphaFlag) {
			alphaValue += dt * 4f;
			if (alphaValue >= 1.0f) {
				alphaValue = 1.0f;
				alphaFlag = false;
			}
		} else {
			alphaValue -= dt * 4f;
			if (alphaValue <= 0.3f) {
				alphaValue = 0.3f;
				alphaFlag = true;
			}
		}
		birdSprite.alpha = alphaValue;
	}

	/**
	 * 경고
	 * **/
	public void ShowAlert() {
		GameObject alertObj = warningPrefabSpawner.Spawn(warningPrefabObj, Vector3.zero, new Quaternion(0f, 0f, 0f, 0f));
		alertObj.GetComponent<Warning>().Init();
		GameManager.gameProcessor.PlaySound(SoundKind.ItemNotice);
	}

	/**
	 * 보너스 알파벳: A, F, B; the whole word leads into the bonus stage
	 * **/
	public void GetBonusAlphabet() {
		if (isGoBonusStage) {
			return;
		}
		int index = -1;
		for (int i = 0; i < bonusAlphabetName.Length; i++) {
			if (bonusAlphabetName[i] == tempBonusAlphabet) {
				index = i;
				break;
			}
		}
		if (index == -1) {
			return;
		}

		GameManager.gameProcessor.PlaySound(SoundKind.GetItem);
		if (isGetBonusAlphabet[index]) {
			return;
		}
		isGetBonusAlphabet[index] = true;
		GameManager.gameProcessor.uiManager.SetBonusAlphabet(index);

		if (GetNeedBonusAlphabet2() == -1) {
			isGoBonusStage = true;
			isWaitBonusStage = true;
			goBonusTime = GO_BONUS_STAGE_TIME;
			GameManager.gameProcessor.uiManager.SetBonusLight(true);
			GameManager.gameProcessor.PlaySound(SoundKind.GetItemAll);
		}
	}

	/// <summary>
	/// A letter still missing, picked at random, for the next group to carry; -1 once the word is
	/// whole.
	/// </summary>
	public int GetNeedBonusAlphabet2() {
		if (isGoBonusStage) {
			return -1;
		}
		int needCnt = 0;
		for (int i = 0; i < isGetBonusAlphabet.Length; i++) {
			if (!isGetBonusAlphabet[i]) {
				needCnt++;
			}
		}
		if (needCnt == 0) {
			return -1;
		}
		int pick = Random.Range(0, needCnt);
		for (int i = 0; i < isGetBonusAlphabet.Length; i++) {
			if (!isGetBonusAlphabet[i]) {
				if (pick == 0) {
					return i;
				}
				pick--;
			}
		}
		return -1;
	}

	/**
	 * 보너스 스테이지 위치: true as ObjectManager starts it (the bird waits hidden while it rises),
	 * false as it ends (the bird is back at its spot)
	 * **/
	public void SetBirdPosition(bool isBonusStage) {
		velocity = 0f;
		angle = 0f;
		transform.localPosition = GetTempVector3(homeX, 0f, 0f);
		birdSpriteObj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

		if (isBonusStage) {
			StopBooster();
			GameManager.LAYER_SPEED = GameManager.SET_PLAY_LAYER_SPEED;

			// ObjectManager fills the bar from these: the first group comes in half a screen
			// away, and every group leaves 1.25 screens past the centre.
			GameManager.moveBonusDistance = 0f;
			GameManager.moveBonusMeter = 0;
			GameManager.moveBonusTotalDistance = GameManager.SET_WIDTH_HALF + GameManager.SET_WIDTH * 1.25f
				+ (MapEditorGrid.BONUS_BLOCK_WAVE_NUM - 1) * GameManager.SET_WIDTH;

			birdSprite.enabled = false;
			shadowSprite.enabled = false;
			DisableSmog();
		} else {
			birdSprite.enabled = true;
			shadowSprite.enabled = true;
		}
	}

	public void PlayBonusStage() {
		velocity = 0f;
		birdSprite.enabled = true;
		shadowSprite.enabled = true;
		GameManager.LAYER_SPEED = GameManager.SET_PLAY_LAYER_SPEED;
		GameManager.gameProcessor.PlayBgmSound(SoundKind.BonusStageBgm);
	}

	/// <summary>
	/// Moves the bird to x, at once when time is not above 0, else over time seconds.
	/// </summary>
	public void BirdTransform(float x, bool isLocal, float time) {
		if (time <= 0f) {
			if (isLocal) {
				transform.localPosition = GetTempVector3(x, transform.localPosition.y, transform.localPosition.z);
			} else {
				transform.position = GetTempVector3(x, transform.position.y, transform.position.z);
			}
		} else {
			Hashtable hash = new Hashtable();
			hash.Add("islocal", isLocal);
			hash.Add("easeType", iTween.EaseType.linear);
			hash.Add("x", x);
			hash.Add("time", time);
			iTween.MoveTo(gameObject, hash);
		}
	}

	/**
	 * 보너스 스테이지 종료: back to play, the word starts again
	 * **/
	public void BackPlayStage() {
		isGoBonusStage = false;
		isWaitBonusStage = false;
		for (int i = 0; i < isGetBonusAlphabet.Length; i++) {
			isGetBonusAlphabet[i] = false;
		}
		UIManager uiManager = GameManager.gameProcessor.uiManager;
		uiManager.SetBonusAlphabet(-1);
		uiManager.SetBonusLight(false);
		uiManager.BonusAlphabetFill(0f);

		velocity = 0f;
		GameManager.LAYER_SPEED = GameManager.SET_PLAY_LAYER_SPEED;
		// the normal map comes back around the bird
		SetUnbeatable(true, REVIVAL_UNBEATABLE_TIME);
		GameManager.gameProcessor.PlayBgmSound(SoundKind.GameBgm);
	}

	/**
	 * 일시정지: GameProcessor has set the state; the speed stops with it
	 * **/
	public void Pause() {
		pauseLayerSpeed = GameManager.LAYER_SPEED;
		GameManager.LAYER_SPEED = 0f;
		GameManager.gameProcessor.uiManager.EndTouchMessage();
	}

	public void Resume() {
		GameManager.LAYER_SPEED = pauseLayerSpeed;
	}

	Vector3 GetTempVector3(float x, float y, float z) {
		tempVector3.x = x;
		tempVector3.y = y;
		tempVector3.z = z;
		return tempVector3;
	}
}
