using System;
using System.Collections;
using UnityEngine;

namespace SoldeFen
{
	/// <summary>
	/// Rewarded video. The ad network is a stand-in: a video is always loaded and watching it
	/// completes.
	/// </summary>
	public class AdMob : SSingleton<AdMob>
	{
		public bool IsVideoLoaded { get { return true; } }

		public void ShowVideo(Action<bool> callback)
		{
			Debug.Log("AdMob] rewarded video");
			StartCoroutine(AnimVideo(callback));
		}

		// The reward comes back on the game loop at the next frame, as after a real video.
		IEnumerator AnimVideo(Action<bool> callback)
		{
			yield return null;
			callback(true);
		}
	}
}
