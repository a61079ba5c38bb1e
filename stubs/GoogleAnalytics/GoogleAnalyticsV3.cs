// Stand-in for the analytics tracker: records each event logged and prints the hits when they are dispatched.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	/// <summary>Events logged and not yet dispatched.</summary>
	public List<string> pendingHits = new List<string>();
	/// <summary>Events dispatched.</summary>
	public List<string> sentHits = new List<string>();

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) {
		pendingHits.Add(eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
	}

	public void DispatchHits() {
		foreach (string hit in pendingHits) Console.WriteLine("[Analytics] " + hit);
		sentHits.AddRange(pendingHits);
		pendingHits.Clear();
	}
}
