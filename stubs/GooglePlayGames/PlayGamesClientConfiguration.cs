// Stand-in for the Play Games client configuration and its Builder: keeps the invitation delegate.
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
	public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

	public class PlayGamesClientConfiguration
	{
		public InvitationReceivedDelegate InvitationDelegate { get; private set; }

		public class Builder
		{
			InvitationReceivedDelegate invitationDelegate;

			public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate) {
				this.invitationDelegate = invitationDelegate;
				return this;
			}

			public PlayGamesClientConfiguration Build() {
				PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration();
				configuration.InvitationDelegate = invitationDelegate;
				return configuration;
			}
		}
	}
}
