// Stand-in for the local notification plugin: records and prints each notification it is asked to schedule.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotificationManager
{
	/// <summary>Every notification asked for, as printed.</summary>
	public static List<string> sent = new List<string>();

	public static void SendNotification(int id, long delaySeconds, string title, string message, Color32 bgColor,
		bool sound, bool vibrate, bool lights, string bigIcon) {
		string line = "#" + id + " in " + delaySeconds + " s: " + title + " - " + message;
		sent.Add(line);
		Console.WriteLine("[Notification] " + line);
	}
}
