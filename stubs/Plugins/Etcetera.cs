// Stand-in for the Prime31 Etcetera Android plugin: keeps the device's list of scheduled local notifications and prints each.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EtceteraAndroidEventListener : MonoBehaviour
{
}

public static class EtceteraAndroid
{
	public class Notification
	{
		public int Id;
		public long Seconds;
		public string Title;
		public string Subtitle;
		public string TickerText;
		public string ExtraData;
	}

	/// <summary>What the device has scheduled, in order.</summary>
	public static readonly List<Notification> Scheduled = new List<Notification>();

	private static int lastId;

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
	{
		Notification n = new Notification { Id = ++lastId, Seconds = secondsFromNow, Title = title, Subtitle = subtitle, TickerText = tickerText, ExtraData = extraData };
		Scheduled.Add(n);
		Console.WriteLine(string.Format("Notification {0} in {1}s: {2} / {3}", n.Id, n.Seconds, n.Title, n.Subtitle));
		return n.Id;
	}

	public static void cancelNotification(int notificationId)
	{
		Scheduled.RemoveAll(n => n.Id == notificationId);
	}

	public static void cancelAllNotifications()
	{
		Scheduled.Clear();
		Console.WriteLine("Notifications cancelled");
	}
}
