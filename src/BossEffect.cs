using System.Collections;
using UnityEngine;

/// <summary>
/// Boss-arrival banner. The BossEffect object stays active; its child banner is shown for
/// DURATION seconds by Show and is inactive otherwise.
/// </summary>
public class BossEffect : MonoBehaviour
{
	const float DURATION = 1.5f;

	public static BossEffect Instance { get; private set; }

	public GameObject banner;

	void Awake()
	{
		Instance = this;
		banner.SetActive(false);
	}

	public void Show()
	{
		StopAllCoroutines();
		StartCoroutine(AnimShow());
	}

	IEnumerator AnimShow()
	{
		banner.SetActive(true);
		yield return new WaitForSeconds(DURATION);
		banner.SetActive(false);
	}
}
