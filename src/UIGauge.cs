/*
 * Holds an integer gauge and writes every new value to the slider as well.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGauge : MonoBehaviour
{
	public Slider bar;
	int gauge;

	public int Gauge
	{
		get { return gauge; }
		set
		{
			bar.value = value;
			gauge = value;
		}
	}
}
