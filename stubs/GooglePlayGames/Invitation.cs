// Stand-in for a Play Games invitation to a real-time room: its id and who sent it.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
		public Invitation(string invitationId, Participant inviter) {
			InvitationId = invitationId;
			Inviter = inviter;
		}

		public string InvitationId { get; private set; }
		public Participant Inviter { get; private set; }

		public override string ToString() { return "[Invitation: " + InvitationId + " from " + Inviter + "]"; }
	}
}
