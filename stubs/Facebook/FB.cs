// Stand-in for the Facebook SDK: Init calls back at once, Login succeeds, Logout signs out; each is printed.
using System;

public static class FB
{
	public static bool IsLoggedIn { get; private set; }

	public static void Init(Action onInitComplete, Action<bool> onHideUnity) {
		Console.WriteLine("[Facebook] init");
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope, Action<FBResult> callback) {
		IsLoggedIn = true;
		Console.WriteLine("[Facebook] login (" + scope + ")");
		if (callback != null) callback(new FBResult("logged in"));
	}

	public static void Logout() {
		IsLoggedIn = false;
		Console.WriteLine("[Facebook] logout");
	}
}
