/*
 * Groups shared constants: string keys for settings and stored state, server and update locations,
 * file names and an extension, a timing value, a key list and a debug flag. Other classes reach
 * all of them through static access.
 */
using UnityEngine;

public class CommonValue
{
    public const float LOGO_SHOWING_TIME = 2.0f;

    public const string PUSH_ALARM_SETTING_KEY = "alarm";
    public const string VIBRATION_SETTING_KEY = "vibration";
    public const string NOTE_SPEED_SETTING_KEY = "speed";
    public const string AGREEMENT_VERSION = "agreement";
    public const string PRIVACY_POLICY_VERSION = "info";
    public const string ASSETBUNDLE_VERSION = "assetbundle_version";
    public const string GAME_EFFECT_SETTING_KEY = "effect";

    public const string CONNECT_TEST_ADDRESS = "http://api.game.example/protocol.php";
    public const string CONNECT_ADDRESS = "http://api.game.example/protocol.php";

    /// <summary>
    /// The integer product 600 is stored as a double.
    /// </summary>
    public const double LIFE_FILL_TIME = 10 * 60; //10 minute

    /// <summary>
    /// keyArr is static and not readonly, so any code can replace the array or edit its ten entries
    /// at run time.
    /// </summary>
    public static string[] keyArr = new string[] { "KEY_PLACEHOLDER_01", "KEY_PLACEHOLDER_02", "KEY_PLACEHOLDER_03", "KEY_PLACEHOLDER_04",
                                                "KEY_PLACEHOLDER_05","KEY_PLACEHOLDER_06", "KEY_PLACEHOLDER_07", "KEY_PLACEHOLDER_08",
                                                "KEY_PLACEHOLDER_09", "KEY_PLACEHOLDER_10"};

    /// <summary>
    /// Unlike its neighbours, this is a static field rather than a const, so it can be reassigned.
    /// </summary>
    public static string SHOW_PRE_WEEK_DATE = "show_prev_week_date";   

    public const string IN_APP_UPDATE_TEST_URL = "http://203.0.113.10/beat_gather/assets";

    public const string GAME_NAME = "BeatGather";
    public const string CONFIGURATION = "configuration";
    public const string UPDATE_LIST_JSON = "update_list.json";
    public const string CONFIGURATION_JSON = "configuration.json";
    /// <summary>
    /// Includes the leading dot, so it can be appended straight onto a file name.
    /// </summary>
    public const string ROTATION_EXT_NAME = ".beat";
    
    public const string key = "YOUR_KEY_HERE";

    /// <summary>
    /// Returns true unconditionally; there is no path that reports false.
    /// </summary>
    public static bool getDebugMode()
    {
        return true;
    }

    public const string BUNDLE_ID = "com.galnerex.a.beatgather";

    /// <summary>
    /// This and MISSION_MUSIC_KEY_PREFIX end in an underscore, so appending an id directly forms a
    /// distinct key.
    /// </summary>
    public const string NOTICE_PREFIX = "notice_";
    public const string BANNER_KEY = "banner_url";
    public const string BANNER_FILE_NAME = "banner.png";
    public const string EMERGENCY_TIMESTAMP = "emergency_timestamp";
    public const string NOTICE_SEEN_DATE = "notice_ignore_date";
    public const string LAST_SHOP_TRY_SKIN = "last_shop_try_skin";
    public const string LAST_POPUP_TRY_SKIN = "last_popup_try_skin";

    public const string CURRENT_WEEK = "current_week";

    public const string MISSION_MUSIC_KEY_PREFIX = "mission_download_tm_";
}
