using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's data in one place: save (kept in PlayerPrefs between runs), gamePlay (the counters of
/// one run and the bests), multi (what the server and multiplayer hand in), basic (values the server
/// may replace) and mapData (the blocks of the loaded map).
/// </summary>
public class GameData {
	private static GameData s_Instance = null;

	public static GameData Instance {
		get {
			if (s_Instance == null) {
				s_Instance = new GameData();
			}
			return s_Instance;
		}
	}

	public Basic basic = new Basic();
	public Save save = new Save();
	public GamePlay gamePlay = new GamePlay();
	public Multi multi = new Multi();
	public MapData mapData = new MapData();

	#region BASIC
	public class Basic {
		// Minutes between two free coin ads (the server's T_FreeCoin replaces it).
		public static int FREE_COIN_MIN = 30;
		// Coins for watching a free coin ad (the server's M_FreeCoin replaces it).
		public static int FREE_COIN_REWARD = 100;
		// Minutes after leaving the game until the come-back notice (the server's T_AccessPush replaces it).
		public static int GAMEOVER_PUSH_TIME_MIN = 1440;
		// Games played before an interstitial ad is shown on leaving the result.
		public static int ADMOB_MOVIEW_SHOW_NUM = 3;
		// Jewels for each revival in a run, by how many were used before; the first one is offered
		// by an ad, and after the last the run ends in the result.
		public static int[] NeedRevivalJewelNum = new int[] { 1, 2, 4 };

		// Text of the come-back notice (the server's accessMessage, or push_game).
		public string gamePushStr = string.Empty;
	}
	#endregion

	#region SAVE
	/// <summary>
	/// Everything kept between runs. Each group is read by its Load... and written by its Save...;
	/// a key that was never saved gives the first-run value.
	/// </summary>
	public class Save {
		// Hours until a bird group chosen now may be changed again.
		private const int BIRD_GROUP_RESET_HOUR = 24;

		// Keys of the times, kept as DateTime ticks.
		private const string KEY_FREE_COIN_TIME = "FreeCoinTime";
		private const string KEY_REVIEW_TIME = "ReviewTime";
		private const string KEY_BIRD_GROUP_RESET_TIME = "BirdGroupResetTime";

		// setting
		public bool isPlayBgm;
		public bool isPlaySoundEffect;
		public GameLanguage language;
		public bool isShowWebView;
		public bool isWriteReview;

		// money and items
		public int haveCoin;
		public int haveJewel;
		public int haveRevivalItem;

		// bird group, birds and notices of new birds (one entry per bird of SetBirdInfo)
		public BirdGroup birdGroup;
		public BirdGroup beforeBirdGroup;
		public int selectCureBird;
		public int selectInfectBird;
		public bool[] haveCureBird = new bool[Const.CureBirdNum];
		public bool[] haveInfectBird = new bool[Const.InfectBirdNum];
		public bool[] noticeGetCureBird = new bool[Const.CureBirdNum];
		public bool[] noticeGetInfectBird = new bool[Const.InfectBirdNum];

		// city and player
		public GameCountry country;
		public string nickname;

		// quests: cleared once (popup shown) and reward taken
		public bool[] isClearQuest = new bool[GameManager.TOTAL_QUEST];
		public bool[] getRewardQuest = new bool[GameManager.TOTAL_QUEST];

		// totals of all runs (distances in meters, play time in seconds)
		public int totalPlayNum_cure;
		public int totalPlayNum_infect;
		public int totalEventPlayNum_cure;
		public int totalEventPlayNum_infect;
		public int totalCureNum;
		public int totalInfectNum;
		public int totalMoveDistance;
		public int totalMoveDistance_cure;
		public int totalMoveDistance_infect;
		public int bestNoCrashDistance;
		public int totalCrashNum;
		public int totalCrashNum_cure;
		public int totalCrashNum_infect;
		public int totalCrashHunterNum;
		public int totalDeadNum_cure;
		public int totalDeadNum_infect;
		public int totalPlayTime;
		public int totalRevivalCureBird;
		public int totalRevivalInfectBird;
		public int totalGetCoin;
		public int totalGetCoin_cure;
		public int totalGetCoin_infect;
		public int totalGetBoosterNum_cure;
		public int totalGetBoosterNum_infect;
		public int totalGetCureBirdNum;
		public int totalGetInfectBirdNum;

		// A new save is the first run's until the Load... calls read the saved values.
		public Save() {
			SetFirstBirds();
			isPlayBgm = true;
			isPlaySoundEffect = true;
			language = GameLanguage.English;
			nickname = string.Empty;
			country = GameCountry.Nothing;
		}

		#region SETTING
		// Music, effects and language (no screen sets them), and whether the web view was shown once.
		public void LoadSetting() {
			isPlayBgm = LoadBool("PlayBgm", true);
			isPlaySoundEffect = LoadBool("PlaySoundEffect", true);
			language = (GameLanguage)PlayerPrefs.GetInt("Language", (int)GameLanguage.English);
			isShowWebView = LoadBool("ShowWebView", false);
		}

		public void SaveWebView() {
			SaveBool("ShowWebView", isShowWebView);
			PlayerPrefs.Save();
		}

		public void LoadReview() {
			isWriteReview = LoadBool("WriteReview", false);
		}
		#endregion

		#region MONEY
		public void SaveCoin() {
			PlayerPrefs.SetInt("HaveCoin", haveCoin);
			PlayerPrefs.Save();
		}

		public void SaveJewel() {
			PlayerPrefs.SetInt("HaveJewel", haveJewel);
			PlayerPrefs.Save();
		}

		public void SaveRevivalItem() {
			PlayerPrefs.SetInt("HaveRevivalItem", haveRevivalItem);
			PlayerPrefs.Save();
		}
		#endregion

		#region BIRD
		public void LoadBirdGroup() {
			birdGroup = (BirdGroup)PlayerPrefs.GetInt("BirdGroup", (int)BirdGroup.Nothing);
			beforeBirdGroup = (BirdGroup)PlayerPrefs.GetInt("BeforeBirdGroup", (int)BirdGroup.Nothing);
		}

		// Keeps the chosen group. serverTime is when the server lets it change again; "0" means the
		// server gave none, and the game's own reset time counts from now (see GetResetTimeBirdGroup).
		public void SaveBirdGroup(string serverTime) {
			PlayerPrefs.SetInt("BirdGroup", (int)birdGroup);
			PlayerPrefs.SetInt("BeforeBirdGroup", (int)beforeBirdGroup);
			SaveTime(KEY_BIRD_GROUP_RESET_TIME, GetResetTimeBirdGroup(serverTime));
			PlayerPrefs.Save();
		}

		// The selected bird of each group.
		public void LoadBirdKind() {
			selectCureBird = PlayerPrefs.GetInt("SelectCureBird", 0);
			selectInfectBird = PlayerPrefs.GetInt("SelectInfectBird", 0);
		}

		public void SaveBirdKind() {
			PlayerPrefs.SetInt("SelectCureBird", selectCureBird);
			PlayerPrefs.SetInt("SelectInfectBird", selectInfectBird);
			PlayerPrefs.Save();
		}

		// Owned birds and the notices of newly got ones; the basic birds are owned from the first run.
		public void LoadHaveBird() {
			for (int i = 0; i < Const.CureBirdNum; i++) {
				haveCureBird[i] = LoadBool("HaveCureBird_" + i, IsBasicBird(SetBirdInfo.cureBirdTakeCondition, i));
				noticeGetCureBird[i] = LoadBool("NoticeGetCureBird_" + i, false);
			}
			for (int i = 0; i < Const.InfectBirdNum; i++) {
				haveInfectBird[i] = LoadBool("HaveInfectBird_" + i, IsBasicBird(SetBirdInfo.infectBirdTakeCondition, i));
				noticeGetInfectBird[i] = LoadBool("NoticeGetInfectBird_" + i, false);
			}
		}

		public void SaveHaveBird() {
			for (int i = 0; i < Const.CureBirdNum; i++) {
				SaveBool("HaveCureBird_" + i, haveCureBird[i]);
			}
			for (int i = 0; i < Const.InfectBirdNum; i++) {
				SaveBool("HaveInfectBird_" + i, haveInfectBird[i]);
			}
			PlayerPrefs.Save();
		}

		public void SaveNoticeGetBird() {
			for (int i = 0; i < Const.CureBirdNum; i++) {
				SaveBool("NoticeGetCureBird_" + i, noticeGetCureBird[i]);
			}
			for (int i = 0; i < Const.InfectBirdNum; i++) {
				SaveBool("NoticeGetInfectBird_" + i, noticeGetInfectBird[i]);
			}
			PlayerPrefs.Save();
		}

		private void SetFirstBirds() {
			for (int i = 0; i < Const.CureBirdNum; i++) {
				haveCureBird[i] = IsBasicBird(SetBirdInfo.cureBirdTakeCondition, i);
			}
			for (int i = 0; i < Const.InfectBirdNum; i++) {
				haveInfectBird[i] = IsBasicBird(SetBirdInfo.infectBirdTakeCondition, i);
			}
		}

		private bool IsBasicBird(BirdTakeCondition[] takeCondition, int index) {
			return takeCondition[index] == BirdTakeCondition.Basic;
		}
		#endregion

		#region COUNTRY_NICKNAME
		public void LoadCountry() {
			country = (GameCountry)PlayerPrefs.GetInt("Country", (int)GameCountry.Nothing);
		}

		public void SaveCountry() {
			PlayerPrefs.SetInt("Country", (int)country);
			PlayerPrefs.Save();
		}

		public void LoadNickname() {
			nickname = PlayerPrefs.GetString("Nickname", string.Empty);
		}

		public void SaveNickname() {
			PlayerPrefs.SetString("Nickname", nickname);
			PlayerPrefs.Save();
		}
		#endregion

		#region QUEST
		public void LoadQuest() {
			for (int i = 0; i < GameManager.TOTAL_QUEST; i++) {
				isClearQuest[i] = LoadBool("ClearQuest_" + i, false);
				getRewardQuest[i] = LoadBool("RewardQuest_" + i, false);
			}
		}

		// The reward of quest index was taken; the coins it adds to totalGetCoin are kept with it.
		public void SaveQuest(int index) {
			SaveBool("RewardQuest_" + index, getRewardQuest[index]);
			PlayerPrefs.SetInt("TotalGetCoin", totalGetCoin);
			PlayerPrefs.Save();
		}

		public void SaveClearQuest(int index) {
			SaveBool("ClearQuest_" + index, isClearQuest[index]);
			PlayerPrefs.Save();
		}
		#endregion

		#region PLAY_DATA
		// Money, revival items and the totals of all runs.
		public void LoadPlayData() {
			haveCoin = PlayerPrefs.GetInt("HaveCoin", 0);
			haveJewel = PlayerPrefs.GetInt("HaveJewel", 0);
			haveRevivalItem = PlayerPrefs.GetInt("HaveRevivalItem", 0);

			totalPlayNum_cure = PlayerPrefs.GetInt("TotalPlayNum_cure", 0);
			totalPlayNum_infect = PlayerPrefs.GetInt("TotalPlayNum_infect", 0);
			totalEventPlayNum_cure = PlayerPrefs.GetInt("TotalEventPlayNum_cure", 0);
			totalEventPlayNum_infect = PlayerPrefs.GetInt("TotalEventPlayNum_infect", 0);
			totalCureNum = PlayerPrefs.GetInt("TotalCureNum", 0);
			totalInfectNum = PlayerPrefs.GetInt("TotalInfectNum", 0);
			totalMoveDistance = PlayerPrefs.GetInt("TotalMoveDistance", 0);
			totalMoveDistance_cure = PlayerPrefs.GetInt("TotalMoveDistance_cure", 0);
			totalMoveDistance_infect = PlayerPrefs.GetInt("TotalMoveDistance_infect", 0);
			bestNoCrashDistance = PlayerPrefs.GetInt("BestNoCrashDistance", 0);
			totalCrashNum = PlayerPrefs.GetInt("TotalCrashNum", 0);
			totalCrashNum_cure = PlayerPrefs.GetInt("TotalCrashNum_cure", 0);
			totalCrashNum_infect = PlayerPrefs.GetInt("TotalCrashNum_infect", 0);
			totalCrashHunterNum = PlayerPrefs.GetInt("TotalCrashHunterNum", 0);
			totalDeadNum_cure = PlayerPrefs.GetInt("TotalDeadNum_cure", 0);
			totalDeadNum_infect = PlayerPrefs.GetInt("TotalDeadNum_infect", 0);
			totalPlayTime = PlayerPrefs.GetInt("TotalPlayTime", 0);
			totalRevivalCureBird = PlayerPrefs.GetInt("TotalRevivalCureBird", 0);
			totalRevivalInfectBird = PlayerPrefs.GetInt("TotalRevivalInfectBird", 0);
			totalGetCoin = PlayerPrefs.GetInt("TotalGetCoin", 0);
			totalGetCoin_cure = PlayerPrefs.GetInt("TotalGetCoin_cure", 0);
			totalGetCoin_infect = PlayerPrefs.GetInt("TotalGetCoin_infect", 0);
			totalGetBoosterNum_cure = PlayerPrefs.GetInt("TotalGetBoosterNum_cure", 0);
			totalGetBoosterNum_infect = PlayerPrefs.GetInt("TotalGetBoosterNum_infect", 0);
			totalGetCureBirdNum = PlayerPrefs.GetInt("TotalGetCureBirdNum", 0);
			totalGetInfectBirdNum = PlayerPrefs.GetInt("TotalGetInfectBirdNum", 0);
		}

		// After a run (GoResult): the totals, and the coins and jewels the run added.
		public void SavePlayData() {
			PlayerPrefs.SetInt("HaveCoin", haveCoin);
			PlayerPrefs.SetInt("HaveJewel", haveJewel);
			PlayerPrefs.SetInt("HaveRevivalItem", haveRevivalItem);

			PlayerPrefs.SetInt("TotalPlayNum_cure", totalPlayNum_cure);
			PlayerPrefs.SetInt("TotalPlayNum_infect", totalPlayNum_infect);
			PlayerPrefs.SetInt("TotalEventPlayNum_cure", totalEventPlayNum_cure);
			PlayerPrefs.SetInt("TotalEventPlayNum_infect", totalEventPlayNum_infect);
			PlayerPrefs.SetInt("TotalCureNum", totalCureNum);
			PlayerPrefs.SetInt("TotalInfectNum", totalInfectNum);
			PlayerPrefs.SetInt("TotalMoveDistance", totalMoveDistance);
			PlayerPrefs.SetInt("TotalMoveDistance_cure", totalMoveDistance_cure);
			PlayerPrefs.SetInt("TotalMoveDistance_infect", totalMoveDistance_infect);
			PlayerPrefs.SetInt("BestNoCrashDistance", bestNoCrashDistance);
			PlayerPrefs.SetInt("TotalCrashNum", totalCrashNum);
			PlayerPrefs.SetInt("TotalCrashNum_cure", totalCrashNum_cure);
			PlayerPrefs.SetInt("TotalCrashNum_infect", totalCrashNum_infect);
			PlayerPrefs.SetInt("TotalCrashHunterNum", totalCrashHunterNum);
			PlayerPrefs.SetInt("TotalDeadNum_cure", totalDeadNum_cure);
			PlayerPrefs.SetInt("TotalDeadNum_infect", totalDeadNum_infect);
			PlayerPrefs.SetInt("TotalPlayTime", totalPlayTime);
			PlayerPrefs.SetInt("TotalRevivalCureBird", totalRevivalCureBird);
			PlayerPrefs.SetInt("TotalRevivalInfectBird", totalRevivalInfectBird);
			PlayerPrefs.SetInt("TotalGetCoin", totalGetCoin);
			PlayerPrefs.SetInt("TotalGetCoin_cure", totalGetCoin_cure);
			PlayerPrefs.SetInt("TotalGetCoin_infect", totalGetCoin_infect);
			PlayerPrefs.SetInt("TotalGetBoosterNum_cure", totalGetBoosterNum_cure);
			PlayerPrefs.SetInt("TotalGetBoosterNum_infect", totalGetBoosterNum_infect);
			PlayerPrefs.SetInt("TotalGetCureBirdNum", totalGetCureBirdNum);
			PlayerPrefs.SetInt("TotalGetInfectBirdNum", totalGetInfectBirdNum);
			PlayerPrefs.Save();
		}
		#endregion

		#region TIME
		// The time rules read their stored time when asked, so they open and close with the clock
		// (and a cleared save opens them). Each answers "-1" when the thing is available, else the
		// time left.

		// Free coins by an ad: closed for minutes from now.
		public void SaveFreeCoinTime(int minutes) {
			SaveTime(KEY_FREE_COIN_TIME, DateTime.Now.AddMinutes(minutes));
			PlayerPrefs.Save();
		}

		public string CheckAvailableFreeCoin() {
			return CheckStoredTime(KEY_FREE_COIN_TIME);
		}

		// The review popup: not asked again for hours from now.
		public void SaveReviewTime(int hours) {
			SaveTime(KEY_REVIEW_TIME, DateTime.Now.AddHours(hours));
			PlayerPrefs.Save();
		}

		public string CheckAvailableReview() {
			return CheckStoredTime(KEY_REVIEW_TIME);
		}

		// The server's time at which the bird group may change (from login); "0" means no wait.
		public void SaveBirdKindResetTime(string serverTime) {
			if (IsNoServerTime(serverTime)) {
				PlayerPrefs.DeleteKey(KEY_BIRD_GROUP_RESET_TIME);
			} else {
				SaveTime(KEY_BIRD_GROUP_RESET_TIME, ParseServerTime(serverTime));
			}
			PlayerPrefs.Save();
		}

		// When a bird group chosen now may change again: the server's time, or with "0" (no time
		// from the server) BIRD_GROUP_RESET_HOUR hours from now.
		public DateTime GetResetTimeBirdGroup(string serverTime) {
			if (IsNoServerTime(serverTime)) {
				return DateTime.Now.AddHours(BIRD_GROUP_RESET_HOUR);
			}
			return ParseServerTime(serverTime);
		}

		public string CheckAvailableResetBirdGroup() {
			return CheckStoredTime(KEY_BIRD_GROUP_RESET_TIME);
		}

		// A time given by the caller, such as the end of a city's round (days shown).
		public string CheckAvailableResetTime(DateTime endTime) {
			if (DateTime.Now >= endTime) {
				return "-1";
			}
			return GetTimeFormat(endTime, 2);
		}

		// Time left until endTime (none once it has passed). dayDigit -1 gives "HH:MM:SS" with the
		// days counted into the hours; otherwise the days come first with that many digits, as
		// "02" + day text + "03:04:05" (the zero form Country shows is "00" + day + "00:00:00").
		public string GetTimeFormat(DateTime endTime, int dayDigit) {
			TimeSpan timeLeft = endTime - DateTime.Now;
			if (timeLeft < TimeSpan.Zero) {
				timeLeft = TimeSpan.Zero;
			}

			string clock = timeLeft.Minutes.ToString("00") + ":" + timeLeft.Seconds.ToString("00");
			if (dayDigit < 0) {
				return ((int)timeLeft.TotalHours).ToString("00") + ":" + clock;
			}
			return GameUtil.GetStringBuilder(timeLeft.Days.ToString("D" + dayDigit), GameUtil.GetTextValue("day"), timeLeft.Hours.ToString("00"), ":", clock);
		}

		// Server times ("yyyy-MM-dd HH:mm:ss", "yyyy/MM/dd HH:mm:ss" or "yyyyMMddHHmmss", on the
		// same clock as the game) as text DateTime.Parse reads; "0" or none is now.
		public string ConvertDateTypeServerToClient(string serverTime) {
			if (IsNoServerTime(serverTime)) {
				return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			}
			DateTime time;
			if (TryParseServerTime(serverTime, out time)) {
				return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			}
			Debug.LogError("ConvertDateTypeServerToClient - unknown time " + serverTime);
			return serverTime;
		}

		private static readonly string[] serverTimeFormats = {
			"yyyy-MM-dd HH:mm:ss", "yyyy/MM/dd HH:mm:ss", "yyyyMMddHHmmss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd"
		};

		private bool TryParseServerTime(string serverTime, out DateTime time) {
			return DateTime.TryParseExact(serverTime.Trim(), serverTimeFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
		}

		private DateTime ParseServerTime(string serverTime) {
			return DateTime.Parse(ConvertDateTypeServerToClient(serverTime), CultureInfo.InvariantCulture);
		}

		private bool IsNoServerTime(string serverTime) {
			return string.IsNullOrEmpty(serverTime) || serverTime.Trim() == "0";
		}

		private string CheckStoredTime(string key) {
			DateTime endTime;
			if (!LoadTime(key, out endTime) || DateTime.Now >= endTime) {
				return "-1";
			}
			return GetTimeFormat(endTime, -1);
		}

		private void SaveTime(string key, DateTime time) {
			PlayerPrefs.SetString(key, time.Ticks.ToString(CultureInfo.InvariantCulture));
		}

		private bool LoadTime(string key, out DateTime time) {
			long ticks;
			if (PlayerPrefs.HasKey(key) && long.TryParse(PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks)
			    && ticks >= DateTime.MinValue.Ticks && ticks <= DateTime.MaxValue.Ticks) {
				time = new DateTime(ticks);
				return true;
			}
			time = DateTime.MinValue;
			return false;
		}
		#endregion

		private static bool LoadBool(string key, bool defaultValue) {
			return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
		}

		private static void SaveBool(string key, bool value) {
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}
	}
	#endregion

	#region GAME_PLAY
	/// <summary>
	/// The counters of one run (GameProcessor.InitGame clears them; GoResult adds them to the
	/// totals) and the bests, which are kept in PlayerPrefs.
	/// </summary>
	public class GamePlay {
		public int coin;
		public int jewel;
		public int infectNum;	// people infected, or cured by the cure group
		public int moveDistance;	// meters
		public int noCrashMoveDistance;	// meters flown without a crash
		public int crashNum;
		public int crashHunterNum;
		public int deadNum;
		public int revivalNum;
		public int getBoosterNum;
		public float playTime;	// seconds

		public int gamePlayCnt;	// games since the last interstitial ad
		public int remainMultiGameCnt;	// seconds left of the city's free play (server "time")

		// The chosen group's name, plain and with emphasis markup, for popup texts.
		public string selectBirdGroup = string.Empty;
		public string selectBirdGroupEmphasis = string.Empty;

		public int LoadHighCureNum() {
			return PlayerPrefs.GetInt("HighCureNum", 0);
		}

		public int LoadHighInfectNum() {
			return PlayerPrefs.GetInt("HighInfectNum", 0);
		}

		public int LoadHighMoveDistance() {
			return PlayerPrefs.GetInt("HighMoveDistance", 0);
		}

		// This run's people count as the cure group's best.
		public void SaveHighCureNum() {
			PlayerPrefs.SetInt("HighCureNum", infectNum);
			PlayerPrefs.Save();
		}

		// This run's people count as the infect group's best.
		public void SaveHighInfectNum() {
			PlayerPrefs.SetInt("HighInfectNum", infectNum);
			PlayerPrefs.Save();
		}

		public void SaveHighMoveDistance() {
			PlayerPrefs.SetInt("HighMoveDistance", moveDistance);
			PlayerPrefs.Save();
		}
	}
	#endregion

	#region MULTI
	/// <summary>
	/// What the server hands in (user keys, the city and its round) and the birds it says are owned.
	/// </summary>
	public class Multi {
		public string uidx = string.Empty;	// user number
		public string rnd = string.Empty;	// user key
		public int gp_no;	// number of the game started (-1 without server)

		// the city (gr) and its round (gpr)
		public int gr_no;
		public string gc_name = string.Empty;
		public int gpr_no;
		public int gpr_total_cnt;
		public int gpr_infaction_cnt;
		public int gpr_cure_cnt;
		public int gpr_player_cnt;
		public string gpr_rdate = string.Empty;	// round start (server time)
		public string gpr_edate = string.Empty;	// round end (server time)
		public string gpr_status = string.Empty;
		public int prev;	// city numbers before and after this one
		public int next;

		public bool[] haveCureBird = new bool[Const.CureBirdNum];
		public bool[] haveInfectBird = new bool[Const.InfectBirdNum];
	}
	#endregion

	#region MAP_DATA
	/// <summary>
	/// The map: blocks in file order (stages, then gate, then bonus), each a list of objects.
	/// </summary>
	public class MapData {
		public List<BlocktData> blockData = new List<BlocktData>();

		public void Init() {
			blockData.Clear();
		}
	}

	public class BlocktData {
		public List<ObjectData> objectData = new List<ObjectData>();
	}

	// One object of a block: its prefab name and local position.
	public class ObjectData {
		public string spriteName;
		public Vector3 position;

		public ObjectData(string name, Vector3 position) {
			this.spriteName = name;
			this.position = position;
		}
	}
	#endregion
}
