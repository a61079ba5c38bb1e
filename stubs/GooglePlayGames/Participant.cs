// Stand-in for a Play Games real-time room participant: its id and display name.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Participant
	{
		public Participant(string participantId, string displayName) {
			ParticipantId = participantId;
			DisplayName = displayName;
		}

		public string ParticipantId { get; private set; }
		public string DisplayName { get; private set; }

		public override string ToString() { return "[Participant: " + ParticipantId + ", " + DisplayName + "]"; }
	}
}
