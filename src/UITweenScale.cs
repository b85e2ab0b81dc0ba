using UnityEngine;

/// <summary>
/// While enabled, pulses the scale by 5% around the scale it started with, once a second.
/// </summary>
public class UITweenScale : MonoBehaviour
{
	Vector3 scale;
	float time;

	void Awake()
	{
		scale = transform.localScale;
	}

	void OnEnable()
	{
		time = 0f;
	}

	void OnDisable()
	{
		transform.localScale = scale;
	}

	void Update()
	{
		time += Time.deltaTime;
		transform.localScale = scale * (1f + 0.05f * Mathf.Sin(time * Mathf.PI * 2f));
	}
}
