using System.Collections;
using SoldeFen;
using UnityEngine.UI;

/// <summary>
/// Love points gained ("+2.85K"), rising and fading over one second.
/// </summary>
public class EffectLovePoint : EffectBase
{
	public Text txtLovePoint;

	double lovePoint;

	public double LovePoint
	{
		get { return lovePoint; }
		set
		{
			lovePoint = value;
			txtLovePoint.text = "+" + value.ToMetricPrefixString();
		}
	}

	protected override IEnumerator Anim()
	{
		return RiseAndFade(txtLovePoint, () => 1f);
	}
}
