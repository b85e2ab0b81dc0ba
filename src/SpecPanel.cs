/*
 * Lists 20 spec cells and sells specs one at a time for gems, with the cost rising by purchase
 * count. Create reads the next buyable spec from AppData, shows or hides the buy button, updates
 * the price and the owned count, then refreshes the game, skill and gift panels. OnBtnBuy charges
 * gems, stores the spec in the next slot at level 1, shows the reveal panel, rebuilds the list and
 * saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecPanel : ListPanel<UISpecListItem>
{
	/// <summary>
	/// The price of each purchase, indexed by AppData.SpecCount; its 20 entries are also the total
	/// shown in txtCount.
	/// </summary>
	public static int[] PRICE = new int[]
	{
        1,
		3,
		7,
		13,
		22,
		36,
		57,
		88,
		134,
		201,
        298,
        439,
        643,
        934,
        1352,
        1947,
        2793,
        3992,
        5689,
        8085
	};
	public static SpecPanel Instance { get; private set; }
	public Text txtGem;
	public Text txtPrice;
	public GameObject btnBuy;
	public GameObject txtDesc;
	public GameObject hand;
	public Text txtCount;
	public Sprite[] spriteSpec;
	public Sprite spriteEmpty;
	int next = -1;
    public override int NumberOfCells ()
	{
        return 20;
	}
	/// <summary>
	/// With SpecCount 3 the price is PRICE[3] = 13; from 20 on, the index would run past the table,
	/// so a flat 12782 is returned.
	/// </summary>
	public static int Price {
		get {
			return AppData.SpecCount < 20 ? PRICE[AppData.SpecCount] : 12782;
		}
	}
	protected override void Awake ()
	{
		base.Awake ();
		Instance = this;
		UserDataManager.AddValueChangedHandler ("key_gem", (value) => {
			txtGem.text = AppData.Gem.ToString ("N0");
		});
		txtGem.text = AppData.Gem.ToString ("N0");
	}
	protected override void Start ()
	{
		base.Start ();
		Create (20);
	}
	public override void Show ()
	{
		base.Show ();
		Create ();
		GamePanel.Instance.hands [5].SetActive (false);
		// The buy hint is shown at most once, and only after TUTORIAL_REBIRTH or TUTORIAL_DIAMOND
		// has been reached.
		if (AppData.GetTutorial (AppData.TUTORIAL_REBIRTH) || AppData.GetTutorial (AppData.TUTORIAL_DIAMOND)) {
			if (!AppData.GetTutorial (AppData.TUTORIAL_SPEC)) {
				hand.SetActive (true);
				AppData.SetTutorial (AppData.TUTORIAL_SPEC, true);
			}
		}
	}
	public override void Create ()
	{
		next = AppData.NextSpec;
		// A NextSpec of -1 means there is nothing left to buy.
		btnBuy.SetActive (next != -1);
        txtPrice.text = Price.ToString ("N0");
		base.Create ();
		CheckNew ();
		GamePanel.Instance.UpdateInfo ();
		SkillPanel.Instance.Refresh ();
		GiftPanel.Instance.Refresh ();
	}
	public bool CheckNew ()
	{
		bool retValue = false;
		// Every cell's CheckNew runs, even after one returns true, so that each item updates
		// itself.
		foreach (UISpecListItem item in cells) {
			if (item.CheckNew ())
				retValue = true;
		}
		txtCount.text = string.Format ("({0}/{1})", AppData.SpecCount, PRICE.Length);
		return retValue;
	}
	public void OnBtnBuy ()
	{
		if (AppData.Gem < Price) {
			UIMessage.Instance.ShowLocalizedText ("not_enough_gem", 3f);
		} else {
			// Gems are taken before SpecCount grows, so the charge is this purchase's price; the
			// next Price then reads the following table entry.
			AppData.Gem -= Price;
			hand.SetActive (false);
			AppData.SpecSlot[AppData.SpecCount++] = next;
			AppData.SpecLevel[next] = 1;
			AppData.SpecAlbum[next] = 1;
			SpecGetPanel.Instance.Show (next);
			Create (20);
			IgaworksManager.Retention("Real", "Buy");
			IgaworksManager.FirstTimeExperience("Real", "Buy");
			CloudSaveManager.Instance.Save (0.75f);
		}
	}
}
