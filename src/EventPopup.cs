/*
 * Every Show refreshes the price texts from the purchase manager, and a buy button's index picks
 * the product from ITEMS, closing the popup when the purchase callback runs.
 */
using UnityEngine;
using UnityEngine.UI;
using SoldeFen;

/// <summary>
/// The running event's products; txtPrice[i] shows the store price of ITEMS[i].
/// </summary>
public class EventPopup : BasePopup
{
	static readonly string[] ITEMS = {
		ShopPanel.ITEM_EVENT_2640,
		ShopPanel.ITEM_EVENT_1999_GEM_199,
		ShopPanel.ITEM_EVENT_999_GEM_99,
		ShopPanel.ITEM_EVENT_BIKINI_GEM_99
	};

	public static EventPopup Instance { get; private set; }

	public Text[] txtPrice;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void Show()
	{
		base.Show();

		// The loop runs over ITEMS, so txtPrice needs at least four entries, one per product in
		// the same order.
		for (int i = 0; i < ITEMS.Length; i++)
			txtPrice[i].text = InAppPurchaseManager.Instance.GetProductPrice(ITEMS[i]);
	}

	public void OnBtnBuy(int index)
	{
		InAppPurchaseManager.Instance.Buy(ITEMS[index], delegate {
			Close();
		});
	}
}
