/*
 * A damage number effect: setting Damage writes the value in metric-prefix form to its text,
 * setting Position moves it and records that spot as origin, and Anim rises and fades the text.
 */
using System.Collections;
using SoldeFen;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Damage number that rises and fades over duration seconds.
/// </summary>
public class EffectDamage : EffectBase
{
	public Text txtDamage;
	public float duration = 1f;

	double damage;

	public double Damage
	{
		get { return damage; }
		set
		{
			damage = value;
			txtDamage.text = value.ToMetricPrefixString();
		}
	}

	public Vector3 Position
	{
		get { return origin; }
		set
		{
			origin = value;
			transform.position = value;
		}
	}

	protected override IEnumerator Anim()
	{
		// The lambda reads duration each time it is called, so a change made before or during the
		// animation is seen.
		return RiseAndFade(txtDamage, () => duration);
	}
}
