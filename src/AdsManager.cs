using UnityEngine;

/// <summary>
/// Bottom banner and interstitials. The ad network is a stand-in that only logs.
/// </summary>
public class AdsManager : MonoBehaviour
{
	public enum eInterstitialInterval { Time, Count }

	// Time: at most one interstitial per INTERVAL seconds of game time. Count: one every COUNT calls.
	public const float INTERVAL = 180f;
	public const int COUNT = 3;

	public static AdsManager Instance { get; private set; }

	float lastTime = -INTERVAL;
	int count;

	void Awake()
	{
		Instance = this;
	}

	public void ShowBottom()
	{
		Debug.Log("AdsManager] show bottom banner");
	}

	public void HideBottom()
	{
		Debug.Log("AdsManager] hide bottom banner");
	}

	public void ShowInterstitial(eInterstitialInterval interval)
	{
		if (interval == eInterstitialInterval.Time)
		{
			if (Time.time - lastTime < INTERVAL)
				return;
			lastTime = Time.time;
		}
		else if (++count % COUNT != 0)
		{
			return;
		}
		Debug.Log("AdsManager] interstitial");
	}
}
