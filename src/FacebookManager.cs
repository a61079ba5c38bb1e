using UnityEngine;

public class FacebookManager : MonoBehaviour {

	void Awake()
	{
		//초기화를 setInit함수로 진행한다.
		FB.Init(SetInit, OnHideUnity);
	}

	void Start () {
	}

	void Update () {
	
	}

	//SDK로그인, FB 초기화 성공시 로그인을 시도함.
	private void SetInit()
	{
		Debug.Log("FB init");

		// An existing session is dropped, so every start runs a fresh login.
		if(FB.IsLoggedIn)
		{
			Debug.Log("FB logged in");
			FB.Logout();
			FBLogin();
		}
		else
		{
			FBLogin();
		}
	}

	//부가 기능
	private void OnHideUnity(bool isGameShown)
	{
		// Resuming always sets 1, replacing any earlier timeScale.
		if (!isGameShown)
		{
			// pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else
		{
			// start the game back up - we're getting focus again
			Time.timeScale = 1;
		}
	}
	
	private void FBLogin()
	{
		//fb를 연동시켜서 로그인을 진행시킴.
		FB.Login("user_about_me, user_birthday", AuthCallback);
	}

	private void AuthCallback(FBResult resutl)
	{
		if (FB.IsLoggedIn)
		{
			Debug.Log("FB login success");
		}
		else
		{
			Debug.Log("FB login fail");
		}
	}
}
