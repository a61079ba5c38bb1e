using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The game's client of its own server. Each request posts a form to the server's base address
/// plus the request's path: the player's keys (uidx, rnd, device id, nickname) and what the request
/// is about, all taken from GameData. The reply text goes to onSuccess; when the server cannot be
/// reached or answers with an error, the error text goes to onError, and a missing onError is not
/// called. The base address is the setting GAME_SERVER_URL, or DEFAULT_SERVER_URL on this machine.
/// </summary>
public class BGProtocol : MonoBehaviour {
	public delegate void OnResponse (string json);

	private const string SERVER_URL_SETTING = "GAME_SERVER_URL";
	private const string DEFAULT_SERVER_URL = "http://127.0.0.1:8765/";

	// paths of the requests, below the base address
	private const string PATH_LOGIN = "login";
	private const string PATH_CITY_INFO = "city_info";
	private const string PATH_CITY_USER_INFO = "city_user_info";
	private const string PATH_CITY_BEFORE_RANKING = "city_before_ranking";
	private const string PATH_JOIN_CITY = "join_city";
	private const string PATH_CHECK_CHANGE_CITY = "check_change_city";
	private const string PATH_HAVE_MY_BIRD = "have_my_bird";
	private const string PATH_SELECT_BIRD_GROUP = "select_bird_group";
	private const string PATH_SINGLE_GAME_START = "single_game_start";
	private const string PATH_MULTI_GAME_START = "multi_game_start";
	private const string PATH_GAME_PROTOCOL = "game_protocol";
	private const string PATH_PUSH_INFO = "push_info";
	private const string PATH_MORE_GAME = "more_game";
	private const string PATH_REVIEW = "review";

	private static BGProtocol instance;

	/// <summary>
	/// Finds the one client in the scene, or makes it on its own object, kept across scene loads.
	/// </summary>
	public static BGProtocol Instance {
		get {
			if (instance == null) {
				instance = (BGProtocol)FindObjectOfType (typeof(BGProtocol));
				if (instance == null) {
					instance = new GameObject (typeof(BGProtocol).ToString ()).AddComponent<BGProtocol> ();
				}
			}
			return instance;
		}
	}

	void Awake () {
		DontDestroyOnLoad (gameObject);
	}

	#region LOGIN
	/// <summary>
	/// The player's keys, nickname, bird group and the time until the group may change (RespLoginSuccess).
	/// </summary>
	public void ReqLogin (OnResponse onSuccess, OnResponse onError) {
		Post (PATH_LOGIN, GetUserForm (), onSuccess, onError);
	}
	#endregion

	#region CITY
	/// <summary>
	/// City info of cityNo; "0" asks for the player's own city (or the first one before joining).
	/// </summary>
	public void ReqGetCityInfo (string cityNo, OnResponse onSuccess, OnResponse onError = null) {
		WWWForm form = GetUserForm ();
		form.AddField ("gr_no", cityNo);
		Post (PATH_CITY_INFO, form, onSuccess, onError);
	}

	/// <summary>
	/// The players of the city and round last read (multi.gr_no, gpr_no); bGroup's players come
	/// first (Nothing: no group first).
	/// </summary>
	public void ReqGetCityUserInfo (BirdGroup bGroup, OnResponse onSuccess, OnResponse onError = null) {
		WWWForm form = GetCityForm ();
		form.AddField ("ud_infection", GetGroupValue (bGroup));
		Post (PATH_CITY_USER_INFO, form, onSuccess, onError);
	}

	/// <summary>
	/// The players of the round before the one last read, in the same form as ReqGetCityUserInfo.
	/// </summary>
	public void ReqGetCityBeforeRanking (BirdGroup bGroup, OnResponse onSuccess, OnResponse onError) {
		WWWForm form = GetCityForm ();
		form.AddField ("ud_infection", GetGroupValue (bGroup));
		Post (PATH_CITY_BEFORE_RANKING, form, onSuccess, onError);
	}

	/// <summary>
	/// Joins the city last read with the saved bird group and its selected bird.
	/// </summary>
	public void ReqJoinCity (OnResponse onSuccess, OnResponse onError = null) {
		WWWForm form = GetCityForm ();
		AddBirdFields (form);
		Post (PATH_JOIN_CITY, form, onSuccess, onError);
	}

	/// <summary>
	/// Seconds ("time") until the player may change city again.
	/// </summary>
	public void ReqCheckAvailableChangeCity (OnResponse onSuccess, OnResponse onError) {
		Post (PATH_CHECK_CHANGE_CITY, GetUserForm (), onSuccess, onError);
	}
	#endregion

	#region BIRD
	/// <summary>
	/// Sends the birds owned here (one-based numbers, comma separated) and gets back all the birds
	/// the server knows the player owns.
	/// </summary>
	public void ReqHaveMyBirdInfo (OnResponse onSuccess) {
		WWWForm form = GetUserForm ();
		form.AddField ("own_cure_bird", GetBirdNumbers (GameData.Instance.save.haveCureBird));
		form.AddField ("own_infect_bird", GetBirdNumbers (GameData.Instance.save.haveInfectBird));
		Post (PATH_HAVE_MY_BIRD, form, onSuccess, null);
	}

	public void ReqSelectBirdGroup (OnResponse onSuccess) {
		WWWForm form = GetUserForm ();
		AddBirdFields (form);
		Post (PATH_SELECT_BIRD_GROUP, form, onSuccess, null);
	}
	#endregion

	#region GAME
	/// <summary>
	/// A new single game; the last game's number and results go with it, as the run counters
	/// still hold them until the new game starts.
	/// </summary>
	public void ReqSingleGameStart (OnResponse onSuccess, OnResponse onError) {
		WWWForm form = GetUserForm ();
		AddBirdFields (form);
		AddLastGameFields (form);
		Post (PATH_SINGLE_GAME_START, form, onSuccess, onError);
	}

	/// <summary>
	/// A new game in the city last read (multi.gr_no, gpr_no), with the last game's results.
	/// </summary>
	public void ReqMultiGameStart (OnResponse onSuccess, OnResponse onError) {
		WWWForm form = GetCityForm ();
		AddBirdFields (form);
		AddLastGameFields (form);
		Post (PATH_MULTI_GAME_START, form, onSuccess, onError);
	}

	// T_FreeCoin, T_AccessPush and M_FreeCoin
	public void SendGameProtocol (OnResponse onSuccess, OnResponse onError) {
		Post (PATH_GAME_PROTOCOL, GetUserForm (), onSuccess, onError);
	}

	// the come-back notice text in the saved language
	public void SendPushInfo (OnResponse onSuccess, OnResponse onError) {
		WWWForm form = GetUserForm ();
		form.AddField ("language", GameData.Instance.save.language.ToString ());
		Post (PATH_PUSH_INFO, form, onSuccess, onError);
	}

	public void SendMoreGame (OnResponse onSuccess, OnResponse onError) {
		WWWForm form = GetUserForm ();
		form.AddField ("language", GameData.Instance.save.language.ToString ());
		Post (PATH_MORE_GAME, form, onSuccess, onError);
	}

	public void SendReview (OnResponse onSuccess, OnResponse onError) {
		Post (PATH_REVIEW, GetUserForm (), onSuccess, onError);
	}
	#endregion

	#region FORM
	// the player's keys, which every request carries
	private WWWForm GetUserForm () {
		WWWForm form = new WWWForm ();
		form.AddField ("u_no", GameData.Instance.multi.uidx);
		form.AddField ("u_rndkey", GameData.Instance.multi.rnd);
		form.AddField ("uuid", SystemInfo.deviceUniqueIdentifier);
		form.AddField ("u_nickname", GameData.Instance.save.nickname);
		return form;
	}

	// the player's keys and the city and round last read
	private WWWForm GetCityForm () {
		WWWForm form = GetUserForm ();
		form.AddField ("gr_no", GameData.Instance.multi.gr_no);
		form.AddField ("gpr_no", GameData.Instance.multi.gpr_no);
		return form;
	}

	// the saved bird group and its selected bird (one-based, as ud_ci_no comes back)
	private void AddBirdFields (WWWForm form) {
		BirdGroup bGroup = GameData.Instance.save.birdGroup;
		int birdNo = 0;

		if (bGroup == BirdGroup.Cure) {
			birdNo = GameData.Instance.save.selectCureBird + 1;
		} else if (bGroup == BirdGroup.Infect) {
			birdNo = GameData.Instance.save.selectInfectBird + 1;
		}

		form.AddField ("ud_infection", GetGroupValue (bGroup));
		form.AddField ("ud_ci_no", birdNo);
	}

	// the game started last (gp_no, -1 when the server gave none) and what the run made
	private void AddLastGameFields (WWWForm form) {
		form.AddField ("gp_no", GameData.Instance.multi.gp_no);
		form.AddField ("infection", GameData.Instance.gamePlay.infectNum);
		form.AddField ("distance", GameData.Instance.gamePlay.moveDistance);
	}

	// "1" infect, "0" cure (as ud_infection comes back), empty for no group
	private string GetGroupValue (BirdGroup bGroup) {
		if (bGroup == BirdGroup.Infect) {
			return "1";
		} else if (bGroup == BirdGroup.Cure) {
			return "0";
		}
		return string.Empty;
	}

	private string GetBirdNumbers (bool[] haveBird) {
		System.Text.StringBuilder sb = new System.Text.StringBuilder ();
		for (int i = 0; i < haveBird.Length; i++) {
			if (haveBird[i]) {
				if (sb.Length > 0) {
					sb.Append (",");
				}
				sb.Append (i + 1);
			}
		}
		return sb.ToString ();
	}
	#endregion

	#region POST
	private string GetServerUrl () {
		string url = Environment.GetEnvironmentVariable (SERVER_URL_SETTING);
		if (string.IsNullOrEmpty (url)) {
			url = DEFAULT_SERVER_URL;
		}
		if (!url.EndsWith ("/")) {
			url += "/";
		}
		return url;
	}

	private void Post (string path, WWWForm form, OnResponse onSuccess, OnResponse onError) {
		StartCoroutine (PostForm (GetServerUrl () + path, form, onSuccess, onError));
	}

	private IEnumerator PostForm (string url, WWWForm form, OnResponse onSuccess, OnResponse onError) {
		WWW www = new WWW (url, form);
		yield return www;

		if (!string.IsNullOrEmpty (www.error)) {
			Debug.LogWarning ("BGProtocol " + url + " - error : " + www.error);
			if (onError != null) {
				onError (www.error);
			}
		} else {
			if (onSuccess != null) {
				onSuccess (www.text);
			}
		}
	}
	#endregion
}
