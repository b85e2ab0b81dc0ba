// Stands in for the Google Analytics V4 plugin: logs the items it is given.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public static GoogleAnalyticsV4 instance;

	void Awake()
	{
		instance = this;
	}

	public void LogItem(string transID, string name, string sku, string category, double price, long quantity)
	{
		Debug.Log(string.Format("GA item: {0} {1} {2} {3} {4} x{5}", transID, name, sku, category, price, quantity));
	}

	public void LogItem(string transID, string name, string sku, string category, double price, long quantity, string currencyCode)
	{
		Debug.Log(string.Format("GA item: {0} {1} {2} {3} {4} {6} x{5}", transID, name, sku, category, price, quantity, currencyCode));
	}
}
