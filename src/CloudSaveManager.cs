using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Saves a snapshot of every AppData key with its stored value. The cloud-save stand-in is the
/// JSON file cloud.json under Application.persistentDataPath.
/// </summary>
public class CloudSaveManager : MonoBehaviour
{
	public static CloudSaveManager Instance { get; private set; }

	bool saving;

	void Awake()
	{
		Instance = this;
	}

	public void Save(float delay)
	{
		// Calls made while a save is pending are folded into it.
		if (saving)
			return;
		saving = true;
		StartCoroutine(AnimSave(delay));
	}

	IEnumerator AnimSave(float delay)
	{
		yield return new WaitForSeconds(delay);
		saving = false;

		var data = new Dictionary<string, string>();
		foreach (string key in AppData.Keys)
		{
			if (PlayerPrefs.HasKey(key))
				data[key] = PlayerPrefs.GetString(key);
		}
		string json = Newtonsoft.Json.JsonConvert.SerializeObject(data);
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "cloud.json"), json);
		Debug.Log("CloudSaveManager] " + json);
	}
}
