// Stands in for Simple Android Notifications: prints the local notifications it is asked to schedule.
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon
	{
		Heart
	}

	public static class NotificationManager
	{
		static int lastId;

		public static int Send(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon, bool silent)
		{
			Console.WriteLine("notification in {0}: {1} - {2}", delay, title, message);
			return ++lastId;
		}

		public static void CancelAll()
		{
			Debug.Log("notifications cancelled");
		}
	}
}
