// Stand-in for the Play Games real-time client: each room holds the local player and one stand-in opponent that sends back, under its own id, each message it receives. The opponent also invites the player once, when the player has signed in.
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class RealTimeMultiplayerClient
	{
		readonly ILocalUser user;
		/// <summary>The stand-in opponent in every room.</summary>
		public readonly Participant opponent = new Participant("opponent", "Opponent");

		RealTimeMultiplayerListener listener;
		RealTimeRoom room;
		bool connected, invited;
		Invitation invitation;		// the opponent's, while it waits in the inbox

		public RealTimeMultiplayerClient(ILocalUser user) { this.user = user; }

		public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) {
			Debug.Log("[RealTime] quick game");
			Open(listener);
		}

		public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) {
			Debug.Log("[RealTime] invite " + opponent.DisplayName);
			Open(listener);
		}

		/// <summary>Connects while the opponent's invitation waits, and takes it; else the room fails to connect.</summary>
		public void AcceptFromInbox(RealTimeMultiplayerListener listener) {
			Debug.Log(invitation != null ? "[RealTime] accept the invitation of " + opponent.DisplayName : "[RealTime] no invitation waits");
			Open(listener, invitation != null);
			invitation = null;
		}

		public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener) {
			Debug.Log("[RealTime] accept invitation " + invitationId);
			Open(listener);
		}

		public void DeclineInvitation(string invitationId) {
			Debug.Log("[RealTime] decline invitation " + invitationId);
		}

		/// <summary>The local player, while in a room; null otherwise.</summary>
		public Participant GetSelf() {
			return listener == null ? null : new Participant(user.id, user.userName);
		}

		public List<Participant> GetConnectedParticipants() {
			List<Participant> list = new List<Participant>();
			if (connected) {
				list.Add(GetSelf());
				list.Add(opponent);
				list.Sort((a, b) => string.CompareOrdinal(a.ParticipantId, b.ParticipantId));
			}
			return list;
		}

		/// <summary>The opponent receives a copy and sends it back under its own id on the next frame.</summary>
		public void SendMessageToAll(bool reliable, byte[] data) {
			if (!connected) return;
			byte[] copy = (byte[])data.Clone();
			RealTimeRoom r = room;
			r.Post(() => { if (ReferenceEquals(room, r) && connected) listener.OnRealTimeMessageReceived(reliable, opponent.ParticipantId, copy); });
		}

		public void LeaveRoom() {
			if (listener == null) return;
			RealTimeMultiplayerListener left = listener;
			Close();
			left.OnLeftRoom();
		}

		/// <summary>The opponent's one invitation, not auto-accepted, handed to the game's delegate on the next frame.</summary>
		internal void Invite(InvitationReceivedDelegate deliver) {
			if (invited || deliver == null) return;
			invited = true;
			Invitation sent = invitation = new Invitation("invitation-1", opponent);
			GameObject go = new GameObject("Invitation");
			Object.DontDestroyOnLoad(go);
			go.AddComponent<RealTimeRoom>().Post(() => { Object.Destroy(go); deliver(sent, false); });
		}

		// Setup progress on the next frame, then connected with the opponent as peer on the one after; a room
		// that cannot connect says so on the next frame.
		void Open(RealTimeMultiplayerListener newListener, bool connects = true) {
			Close();
			listener = newListener;
			GameObject go = new GameObject("RealTimeRoom");
			Object.DontDestroyOnLoad(go);
			RealTimeRoom r = go.AddComponent<RealTimeRoom>();
			room = r;
			r.Post(() => {
				if (!ReferenceEquals(room, r)) return;
				if (!connects) { listener.OnRoomConnected(false); return; }
				listener.OnRoomSetupProgress(50.0f);
				r.Post(() => {
					if (!ReferenceEquals(room, r)) return;
					connected = true;
					listener.OnRoomConnected(true);
					listener.OnPeersConnected(new string[] { opponent.ParticipantId });
				});
			});
		}

		void Close() {
			if (room != null) Object.Destroy(room.gameObject);
			room = null;
			listener = null;
			connected = false;
		}
	}
}
