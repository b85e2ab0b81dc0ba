// Stands in for Firebase Cloud Messaging: TokenReceived once a handler subscribes, and the pending push message delivered once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Messaging
{
	public class FirebaseMessage
	{
		public IDictionary<string, string> Data { get; internal set; }
		public string From { get; internal set; }
	}

	public class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; internal set; }
	}

	public class TokenReceivedEventArgs : EventArgs
	{
	}

	public static class FirebaseMessaging
	{
		// "key=value;key=value" (the host's push setting), delivered once to the first MessageReceived handler.
		public static string Pending;
		public static List<string> Topics = new List<string>();

		static EventHandler<TokenReceivedEventArgs> tokenReceived;
		static EventHandler<MessageReceivedEventArgs> messageReceived;

		public static event EventHandler<TokenReceivedEventArgs> TokenReceived
		{
			add
			{
				tokenReceived += value;
				// Each added handler schedules a token event that goes to all current handlers,
				// with no token in its arguments; Firebase raises it only when a registration
				// token is issued.
				Player.Invoke(() => { if (tokenReceived != null) tokenReceived(null, new TokenReceivedEventArgs()); });
			}
			remove { tokenReceived -= value; }
		}

		public static event EventHandler<MessageReceivedEventArgs> MessageReceived
		{
			add
			{
				messageReceived += value;
				if (string.IsNullOrEmpty(Pending))
					return;
				var data = new Dictionary<string, string>();
				foreach (string pair in Pending.Split(';', StringSplitOptions.RemoveEmptyEntries))
				{
					int eq = pair.IndexOf('=');
					if (eq > 0)
						data[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
				}
				Pending = null;
				var message = new FirebaseMessage { Data = data, From = "stand-in" };
				Player.Invoke(() => { if (messageReceived != null) messageReceived(null, new MessageReceivedEventArgs { Message = message }); });
			}
			remove { messageReceived -= value; }
		}

		public static void Subscribe(string topic)
		{
			Debug.Log("FirebaseMessaging: subscribed to " + topic);
			Topics.Add(topic);
		}

		public static void Unsubscribe(string topic)
		{
			Debug.Log("FirebaseMessaging: unsubscribed from " + topic);
			Topics.Remove(topic);
		}
	}
}
