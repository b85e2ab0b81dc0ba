// Stand-in for the screen's edge: a part the game slides far below its resting place (the trip grid) is out of sight and cannot be touched.
using UnityEngine;

public class OffScreen : MonoBehaviour
{
	public float distance = 500f;
	float rest;

	void Awake()
	{
		rest = transform.localPosition.y;
	}

	/// <summary>True once it has slid more than half the distance below its resting place.</summary>
	public static bool Away(Transform t)
	{
		OffScreen o = t.GetComponentInParent<OffScreen>();
		return o != null && o.transform.localPosition.y < o.rest - o.distance / 2;
	}
}
