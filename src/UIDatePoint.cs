/*
 * Shows AppData.DatePoint in metric-prefix form at start and again each time key_date_point is
 * set. The handler ignores its argument and reads AppData again.
 */
using SoldeFen;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD love-point counter.
/// </summary>
public class UIDatePoint : MonoBehaviour
{
	public static UIDatePoint Instance { get; private set; }

	public Text txtDatePoint;

	void Awake()
	{
		Instance = this;

		txtDatePoint.text = AppData.DatePoint.ToMetricPrefixString();
		UserDataManager.AddValueChangedHandler("key_date_point", (value) =>
		{
			txtDatePoint.text = AppData.DatePoint.ToMetricPrefixString();
		});
	}
}
