/*
 * Holds the game's fixed tuning numbers and a large set of mutable static fields that any script
 * can read or write without a reference. The only instance logic is the `instance` accessor, which
 * reuses a `GameManager` already in the scene or creates one on demand, and a quit handler that
 * drops the cached reference.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public const float SET_BASIC_FPS = 60f;
	public const float SET_FPS = 60f;
	/// <summary>
	/// This is 1 / `SET_FPS` (1 / 60) stored as the nearest float value.
	/// </summary>
	public const float SET_FRAME_TIME = 0.0166666675f;
	public const float SET_WIDTH = 1136f;
	public const float SET_HEIGHT = 640f;
	/// <summary>
	/// Each is derived from the design size: 1136 / 2 = 568, 640 / 2 = 320, 640 / 4 = 160.
	/// </summary>
	public const float SET_WIDTH_HALF = 568f;
	public const float SET_HEIGHT_HALF = 320f;
	public const float SET_HEIGHT_QUARTER = 160f;
	public const float SET_RAYCAST_DISTANCE = 20f;
	public const float SET_BASIC_LAYER_SPEED = 0.4f;
	public const float SET_BOOST_LAYER_SPEED = 1.2f;
	public const int LIFE_BASIC = 2;
	public const int LIFE_LIMIT = 5;
	public const int TOTAL_CURE_BIRD = 27;
	public const int TOTAL_INFECT_BIRD = 27;
	public const int BUY_REVIVAL_ITEM_NUM = 10;
	public const float BUY_REVIVAL_ITEM_PRICE = 0.99f;
	public const float one_meter = 56.8f;
	public const int REVIEW_JEWEL_REWARD = 5;
	
	/// <summary>
	/// Every scale field starts at 1 (or 1,1), so multiplying by it changes nothing until a real
	/// value is assigned.
	/// </summary>
	public static Vector2 screenRatio_1 = new Vector2 (1.0f, 1.0f);
	public static Vector2 screenRatio_2 = new Vector2 (1.0f, 1.0f);
	public static float smallerRadio_1 = 0;
	public static float smallerRadio_2 = 0;
	public static Vector2 reGameSize = new Vector2 (1.0f, 1.0f);
	public static Vector2 screenScale = new Vector2 (1.0f, 1.0f);
	public static float gameScale = 1f;
	public static float reverseGameScale = 1f;
	public static float gameDyScale = 1f;

	public static string city = string.Empty;

	public static float birdX;

	public static GameState gameState;
	public static GamePlayState gamePlayState;
	public static BonusPlayState bonusPlayState;
	public static PlayMode playMode;

	public static BirdDirection birdDirection;
	public static float LAYER_SPEED = 0;
	/// <summary>
	/// Starts at the basic layer speed of 0.4; since it is not const, it can be reassigned at
	/// runtime.
	/// </summary>
	public static float SET_PLAY_LAYER_SPEED = SET_BASIC_LAYER_SPEED;
	public static float CHECK_SPEED_UP_TIME = 5.0f;
	public static float LAYER_SPEED_UP_VALUE = 0.01f;

	public static string cityName = "NewYork";

	public static GameCountry gameCountry;
	public static SetBirdInfo setBirdInfo;
	public static SetQuestInfo setQuestInfo;
	public static Progress progress;
	public static GameProcessor gameProcessor;
	public static bool isShowAd = false;
	public static bool isMapEditor = false;
	public static bool isMapEditorNotClash = false;
	public static int nowPage;
	public static int totalPage;
	public static int TOTAL_QUEST = 33;
	public static bool isGameStart;
	public static float moveDistance;
	public static int moveMeter;
	public static int moveDir;
	public static int revivalCnt;
	public static float moveBonusTotalDistance;
	public static float moveBonusDistance;
	public static int moveBonusMeter;
	public static bool isEventTime = false;
	public static bool isLogin = false;
	public static bool isPopupShop = false;
	public static bool isShopDirect = false;
	public static bool isLoadStart = false;
	public static bool isNetworkDelay = false;
	public static TapShopKind selectTapShopKind; 

	public static bool isMultiPlay;
	public static bool isReMultiPlay;
	public static bool isJoinRoom;
	public static bool isInvited;

	/// <summary>
	/// Cached instance; the property below fills it lazily, and `OnApplicationQuit` clears it.
	/// </summary>
	private static GameManager s_Instance = null;			
	
	public static GameManager instance {
		get {
			// Unity's null check is also true for a destroyed component, so a destroyed instance
			// triggers a fresh scene search.
			if (s_Instance == null) {
				s_Instance = FindObjectOfType (typeof(GameManager)) as GameManager;
			}			
			// If the scene has no `GameManager`, a new GameObject is made with one attached, so
			// the getter never returns null.
			if (s_Instance == null) {
				var obj = new GameObject ("GameManager");
				s_Instance = obj.AddComponent (typeof(GameManager)) as GameManager;
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit() {
		// Clearing the cache makes any later access search or create again instead of returning
		// the old component.
		s_Instance = null;
	}
}
