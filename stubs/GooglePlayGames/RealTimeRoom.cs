// Stand-in for the Play Games plugin's helper object: runs the room's (or the invitation's) queued events on the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class RealTimeRoom : MonoBehaviour
	{
		readonly List<Action> queue = new List<Action>();

		/// <summary>Runs the action in a later Update (never in the one that is running).</summary>
		public void Post(Action action) { queue.Add(action); }

		void Update() {
			Action[] now = queue.ToArray();
			queue.Clear();
			foreach (Action a in now) a();
		}
	}
}
