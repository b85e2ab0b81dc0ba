/*
 * Exposes the transform's position relative to its parent as a read-write property.
 */
using UnityEngine;

public class UITutorialHand : MonoBehaviour
{
	public Vector3 Position
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}
}
