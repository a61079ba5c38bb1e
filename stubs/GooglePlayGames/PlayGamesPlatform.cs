// Stand-in for the Play Games platform: the local social platform plus SignOut and the real-time multiplayer client.
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform instance;

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance {
			get { if (instance == null) InitializeInstance(new PlayGamesClientConfiguration.Builder().Build()); return instance; }
		}

		/// <summary>Starts a fresh platform (signed out, nothing stored) with the configuration.</summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) {
			instance = new PlayGamesPlatform(configuration);
		}

		/// <summary>Makes the platform Social.Active.</summary>
		public static PlayGamesPlatform Activate() {
			Social.Active = Instance;
			return Instance;
		}

		readonly PlayGamesClientConfiguration configuration;
		readonly RealTimeMultiplayerClient realTime;

		PlayGamesPlatform(PlayGamesClientConfiguration configuration) {
			this.configuration = configuration;
			realTime = new RealTimeMultiplayerClient(localUser);
			((LocalUser)localUser).signedIn = () => realTime.Invite(configuration.InvitationDelegate);
		}

		public RealTimeMultiplayerClient RealTime { get { return realTime; } }

		public void SignOut() {
			((LocalUser)localUser).authenticated = false;
			if (DebugLogEnabled) Debug.Log("[PlayGames] signed out");
		}
	}
}
