/*
 * Typed getters parse the stored text and fall back to their default when the key is missing or
 * does not parse. Setters format the value and pass it to Set, which writes PlayerPrefs and then
 * calls that key's handlers. Named properties and the _Int and _Long indexers only choose the key.
 * Values go to PlayerPrefs, but this class never calls PlayerPrefs.Save.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Saved values, each kept in PlayerPrefs as an invariant-culture string. Every Set calls the
/// handlers added for its key with the new value boxed in its own type, even when it is unchanged.
/// </summary>
public static class UserDataManager
{
	public delegate void OnValueChanged(object value);

	const string KEY_PLAY_TIME = "key_play_time";
	const string KEY_BONUS_TIME = "key_bonus_time";
	const string KEY_EVENT_TIME = "key_event_start";
	const string KEY_SELECTED_GIRL = "key_selected_girl";
	const string KEY_UNIQUE_ID = "key_unique_id";

	/// <summary>
	/// Holds one multicast delegate per key; after its last handler is removed, the key stays and
	/// holds null, which Set skips.
	/// </summary>
	static Dictionary<string, OnValueChanged> handlers = new Dictionary<string, OnValueChanged>();

	/// <summary>
	/// Indexed int values: the key is string.Format(keyFormat, index).
	/// </summary>
	public class _Int
	{
		string format;
		public _Int(string keyFormat) { format = keyFormat; }
		public int this[int index]
		{
			// For example, with the format "key_level_{0}", index 3 reads and writes the key
			// "key_level_3".
			get { return GetInt(string.Format(format, index)); }
			set { SetInt(string.Format(format, index), value); }
		}
	}

	public class _Long
	{
		string format;
		public _Long(string keyFormat) { format = keyFormat; }
		public long this[int index]
		{
			get { return GetLong(string.Format(format, index)); }
			set { SetLong(string.Format(format, index), value); }
		}
	}

	/// <summary>
	/// Uses AppData's key, so its handlers are those added under AppData.KEY_LAST_PLAYED.
	/// </summary>
	public static long LastPlayedTime { get { return GetLong(AppData.KEY_LAST_PLAYED); } set { SetLong(AppData.KEY_LAST_PLAYED, value); } }
	public static long PlayTime { get { return GetLong(KEY_PLAY_TIME); } set { SetLong(KEY_PLAY_TIME, value); } }
	public static long BonusTime { get { return GetLong(KEY_BONUS_TIME); } set { SetLong(KEY_BONUS_TIME, value); } }
	public static long EventTime { get { return GetLong(KEY_EVENT_TIME); } set { SetLong(KEY_EVENT_TIME, value); } }
	public static int SelectedGirl { get { return GetInt(KEY_SELECTED_GIRL); } set { SetInt(KEY_SELECTED_GIRL, value); } }

	/// <summary>
	/// Made once on first use and kept.
	/// </summary>
	public static string GetUniqueID()
	{
		string id = GetString(KEY_UNIQUE_ID);
		// An empty saved id is treated like a missing one and gets replaced.
		if (string.IsNullOrEmpty(id))
		{
			// The "N" format gives 32 hex digits with no hyphens.
			id = Guid.NewGuid().ToString("N");
			SetString(KEY_UNIQUE_ID, id);
		}
		return id;
	}

	public static void AddValueChangedHandler(string key, OnValueChanged handler)
	{
		OnValueChanged current;
		handlers.TryGetValue(key, out current);
		// TryGetValue leaves current null for a new key, and null + handler is just handler;
		// adding the same handler twice makes it run twice per Set.
		handlers[key] = current + handler;
	}

	public static void RemoveValueChangedHandler(string key, OnValueChanged handler)
	{
		OnValueChanged current;
		// Removing a handler that was never added leaves the delegate as it was; removing the last
		// one stores null.
		if (handlers.TryGetValue(key, out current))
			handlers[key] = current - handler;
	}

	static string Get(string key)
	{
		// A missing key gives null, so every TryParse below fails and the caller's default is
		// returned.
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null;
	}

	static void Set(string key, string text, object value)
	{
		// The write happens before the handlers run, so a handler that reads the key back sees the
		// new value.
		PlayerPrefs.SetString(key, text);
		OnValueChanged handler;
		if (handlers.TryGetValue(key, out handler) && handler != null)
			handler(value);
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		int value;
		// NumberStyles.Integer allows surrounding spaces and a leading sign; a number outside int
		// range does not parse, e.g. stored "3000000000" returns defaultValue.
		return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		Set(key, value.ToString(CultureInfo.InvariantCulture), value);
	}

	public static long GetLong(string key, long defaultValue = 0)
	{
		long value;
		return long.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static void SetLong(string key, long value)
	{
		Set(key, value.ToString(CultureInfo.InvariantCulture), value);
	}

	public static float GetFloat(string key, float defaultValue = 0)
	{
		float value;
		return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static void SetFloat(string key, float value)
	{
		// The "R" round-trip format lets GetFloat parse back the same float, e.g. 0.1f is stored
		// as "0.1".
		Set(key, value.ToString("R", CultureInfo.InvariantCulture), value);
	}

	public static double GetDouble(string key, double defaultValue = 0)
	{
		double value;
		return double.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static void SetDouble(string key, double value)
	{
		Set(key, value.ToString("R", CultureInfo.InvariantCulture), value);
	}

	public static bool GetBool(string key, bool defaultValue = false)
	{
		bool value;
		// SetBool writes "True" or "False", and bool.TryParse reads both case-insensitively.
		return bool.TryParse(Get(key), out value) ? value : defaultValue;
	}

	public static void SetBool(string key, bool value)
	{
		Set(key, value.ToString(CultureInfo.InvariantCulture), value);
	}

	public static string GetString(string key, string defaultValue = null)
	{
		// Only a missing key gives defaultValue.
		return Get(key) ?? defaultValue;
	}

	public static void SetString(string key, string value)
	{
		// The string is both the stored text and the argument handlers receive.
		Set(key, value, value);
	}
}
