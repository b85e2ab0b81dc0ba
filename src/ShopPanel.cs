/*
 * Holds the shop's item table and its list of shop rows. Awake gathers the row components, Start
 * hands each row its position so it can set itself up, and Show refreshes every row. Show also
 * acts as a toggle, hiding the panel when it is already visible.
 */
using UnityEngine;

public class ShopPanel : BasePanel
{
    public const string ITEM_EVENT_2640 = "intothelove_coin_2640";
    public const string ITEM_EVENT_1999_GEM_199 = "intothelove_coin_1999";
    public const string ITEM_EVENT_BIKINI_GEM_99 = "intothelove_bikini_gem_99";
    public const string ITEM_EVENT_999_GEM_99 = "intothelove_coin_999";
    public const string ITEM_BIKINI_ALL = "intothelove_bikini";
    public const string ITEM_EVENT_STARTER = "intothelove_coin_200_gem_1";
    /// <summary>
    /// Item, Value, Price and Sale are parallel tables read with the same slot index. All four hold
    /// 14 entries, and slots with an empty id carry no product id.
    /// </summary>
    public static string[] Item = {
        string.Empty,
        ITEM_EVENT_STARTER,
        "intothelove_coin_1320",
        "intothelove_coin_15600",
        "intothelove_gem_199",
        string.Empty,
        string.Empty,
        string.Empty,
        ITEM_BIKINI_ALL,
        "intothelove_coin_200",
        "intothelove_coin_550",
        "intothelove_coin_3450",
        "intothelove_coin_7200",
        "intothelove_gem_999"
    };

    public static int[] Value = {
        0,
        2000,
        13200,
        156000,
        199,
        0,
        10,
        0,
        0,
        2000,
        5500,
        34500,
        72000,
        999
    };

    public static int[] Price = {
        0,
        2200,
        9900,
        99000,
        19900,
        1000,
        500,
        0,
        19900,
        1900,
        4900,
        24900,
        49900,
        99000
    };

    public static int[] Sale = {
        0,
        0,
        33,
        56,
        0,
        0,
        0,
        0,
        33,
        0,
        10,
        38,
        44,
        0
    };

    public static ShopPanel Instance { get; private set; }

	public Transform tmItem;

	private UIShopListItem[] items;

	protected override void Awake()
	{
		base.Awake();

		Instance = this;

		// Rows are collected once here, before UpdateData in Start uses them. Their order in the
		// hierarchy is the slot index each one receives.
		items = tmItem.GetComponentsInChildren<UIShopListItem>();
	}

	protected override void Start()
    {
		base.Start();

        // 상점 아이템 데이터 셋
        UpdateData();
	}

	public override void Show()
	{
		if (Visible)
		{
			Hide();
			return;
		}

		base.Show();

		// 상점 리스트 갱신
		for (int i = 0; i < items.Length; i++)
		{
			items[i].Refresh();
		}

		GamePanel.Instance.hands[7].SetActive(false);
	}

	// 상점 아이템 데이터 셋
	public void UpdateData()
    {
        for (int i = 0; i < items.Length; i++)
        {
			items[i].UpdateData(i);
        }
    }

	public void RefreshItem(int index)
	{
		// Goes through the static Instance rather than this object. The index must be within the
		// row count, or the array access throws.
		Instance.items[index].Refresh();
	}

	public UIShopListItem GetItem(int index)
	{
		return items[index];
	}
}
