// Stands in for NGUITools' sound helpers: records the clips played instead of playing them.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume { get; set; } = 1f;
	public static List<string> Played = new List<string>();

	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		if (clip != null && volume * soundVolume > 0.01f)
		{
			Played.Add(clip.name);
			Debug.Log("sound " + clip.name);
		}
		return null;
	}
}
