/*
 * Static tracking hooks for events, login and sharing; every body is empty, so calls have no
 * effect.
 */
using UnityEngine;

namespace SoldeFen
{
	public class TrackingManager
	{
		public static void Event(string name)
		{
		}

		public static void Login()
		{
		}

		public static void Share()
		{
		}
	}
}
