// Stand-in for the engine's Game Center platform: only ResetAllAchievements, which clears the active platform's progress.
using System;

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ResetAllAchievements(Action<bool> callback) {
			Local platform = Social.Active as Local;
			if (platform != null) platform.ResetAchievements();
			if (callback != null) callback(platform != null);
		}
	}
}
