/*
 * Keeps a rolling on-screen log for play mode and draws bounds outlines in the scene view. Log
 * buffers text in a static list and, on first use, creates a hidden persistent host object whose
 * OnGUI prints every buffered line each GUI pass. Outside play mode, text goes straight to the
 * Unity console instead.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This is a temporary class used in place of Debug.Log. It's useful in web player builds
/// where you don't have access to the Debug Console, and can't open a command line window.
/// </summary>

[AddComponentMenu("NGUI/Internal/Debug")]
public class NGUIDebug : MonoBehaviour
{
	// All the logged lines
	static List<string> mLines = new List<string>();

	// Reference to self -- useful only for debugging, never in release.
	static NGUIDebug mInstance = null;

	/// <summary>
	/// Log the specified line.
	/// </summary>

	static public void Log (string text)
	{
		// In the editor without play mode no GameObject is created; the text is only written to
		// the console.
		if (Application.isPlaying)
		{
			// Drops the oldest line once more than 20 are held, so after the add the buffer holds
			// at most 21 lines.
			if (mLines.Count > 20) mLines.RemoveAt(0);
			mLines.Add(text);

			// The host is created lazily on the first logged line and survives scene loads, so
			// OnGUI keeps drawing the shared list.
			if (mInstance == null)
			{
				GameObject go = new GameObject("_NGUI Debug");
				mInstance = go.AddComponent<NGUIDebug>();
				DontDestroyOnLoad(go);
			}
		}
		else Debug.Log(text);
	}

	/// <summary>
	/// Draw a 3D outline of the specified bounds.
	/// </summary>

	static public void DrawBounds (Bounds b)
	{
		Vector3 center = b.center;
		Vector3 v0 = center - b.extents;
		Vector3 v1 = center + b.extents;

		// Only the four edges of the rectangle in the plane z = center.z are drawn, not the full
		// box.
		Debug.DrawLine(new Vector3(v0.x, v0.y, center.z), new Vector3(v1.x, v0.y, center.z), Color.red);
		Debug.DrawLine(new Vector3(v0.x, v0.y, center.z), new Vector3(v0.x, v1.y, center.z), Color.red);
		Debug.DrawLine(new Vector3(v1.x, v0.y, center.z), new Vector3(v1.x, v1.y, center.z), Color.red);
		Debug.DrawLine(new Vector3(v0.x, v1.y, center.z), new Vector3(v1.x, v1.y, center.z), Color.red);
	}

	/// <summary>
	/// Draw all of the added lines on the screen.
	/// </summary>

	void OnGUI ()
	{
		// GUILayout stacks one label per buffered line from the top, oldest first.
		for (int i = 0, imax = mLines.Count; i < imax; ++i)
			GUILayout.Label(mLines[i]);
	}
}
