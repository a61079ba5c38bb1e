// Stand-in for the engine's local social platform: one local player signs in; scores and achievement progress are kept in memory per id and printed by Show...UI.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
	public class Local : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser();

		/// <summary>Best score per leaderboard id.</summary>
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		/// <summary>Highest reported percentage per achievement id.</summary>
		public readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public ILocalUser localUser { get { return user; } }

		public void ReportScore(long score, string board, Action<bool> callback) {
			if (user.authenticated) {
				long best;
				if (!scores.TryGetValue(board, out best) || score > best) scores[board] = score;
			}
			if (callback != null) callback(user.authenticated);
		}

		public void ReportProgress(string achievementID, double percent, Action<bool> callback) {
			if (user.authenticated) {
				double old;
				if (!progress.TryGetValue(achievementID, out old) || percent > old) progress[achievementID] = percent;
			}
			if (callback != null) callback(user.authenticated);
		}

		public void LoadAchievements(Action<IAchievement[]> callback) {
			IAchievement[] list = progress.Select(p => (IAchievement)new Achievement(p.Key, p.Value)).ToArray();
			if (callback != null) callback(list);
		}

		public void ShowAchievementsUI() {
			if (progress.Count == 0) Console.WriteLine("[Achievements] none");
			foreach (KeyValuePair<string, double> p in progress)
				Console.WriteLine("[Achievements] " + p.Key + " " + p.Value + "%" + (p.Value >= 100.0 ? " completed" : ""));
		}

		public void ShowLeaderboardUI() {
			if (scores.Count == 0) Console.WriteLine("[Leaderboards] none");
			foreach (KeyValuePair<string, long> s in scores)
				Console.WriteLine("[Leaderboards] " + s.Key + " " + user.userName + " " + s.Value);
		}

		/// <summary>Forgets all achievement progress (GameCenterPlatform.ResetAllAchievements).</summary>
		public void ResetAchievements() { progress.Clear(); }
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }
		public string id { get { return "local_player"; } }
		public string userName { get { return "Player"; } }

		/// <summary>What the platform does once the player has signed in.</summary>
		internal Action signedIn;

		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			if (callback != null) callback(true);
			if (signedIn != null) signedIn();
		}
	}

	public class Achievement : IAchievement
	{
		public Achievement(string id, double percentCompleted) { this.id = id; this.percentCompleted = percentCompleted; }
		public string id { get; private set; }
		public double percentCompleted { get; private set; }
		public bool completed { get { return percentCompleted >= 100.0; } }
	}
}
