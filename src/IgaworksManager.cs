using UnityEngine;

/// <summary>
/// Analytics (IgaWorks). The stand-in only logs each event.
/// </summary>
public static class IgaworksManager
{
	public static void Retention(string activityName, string activity)
	{
		Debug.Log(string.Format("IgaworksManager] Retention {0} {1}", activityName, activity));
	}

	public static void FirstTimeExperience(string name, string subName)
	{
		Debug.Log(string.Format("IgaworksManager] FirstTimeExperience {0} {1}", name, subName));
	}

	public static void EndSession()
	{
		Debug.Log("IgaworksManager] EndSession");
	}
}
