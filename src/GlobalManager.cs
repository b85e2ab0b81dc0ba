using UnityEngine;

/// <summary>
/// The one object kept across scenes. It answers the device back key with the exit pop-up.
/// </summary>
public class GlobalManager : MonoBehaviour
{
	public static void Check()
	{
		if (FindObjectOfType<GlobalManager>() == null)
			new GameObject("GlobalManager").AddComponent<GlobalManager>();
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			ExitPopup.Instance.Show();
	}

	// Saved values are written when the app goes to the background, where it may be killed.
	void OnApplicationPause(bool paused)
	{
		if (paused)
			PlayerPrefs.Save();
	}
}
