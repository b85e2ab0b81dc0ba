/*
 * Salvage popup for an owned spec. Show fills in the spec's name, level and effects and works out
 * a coin cost, and OnBtnOK charges that cost, refunds the diamonds spent on the spec, removes it
 * from its slot and resets its level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpecPopup : BasePopup
{
	public Text txtName;
	public Image imgIcon;
	public Text txtLevel;
	public Text txtX;
	public Text txtY;

	public GameObject objNext;
	public Text txtNextX;
	public Text txtNextY;
	public Text txtCoin;
	public Text txtDiamond;

	public static SpecPopup Instance { get; private set;}
	
	
	protected override void Awake()
	{
		base.Awake();
		
		Instance = this;
	}

	int cost;
	int spent;
	RealGirlData data;
	/// <summary>
	/// Set once a salvage succeeds so that further presses before the popup closes do nothing; Show
	/// clears it.
	/// </summary>
	bool salvaged;
	public void Show(RealGirlData data)
	{
		Show();

		this.data = data;
		txtName.text = data.Name;
		imgIcon.overrideSprite = SpecPanel.Instance.spriteSpec[data.ImageIndex];
		txtLevel.text = data.MaxLevel == 0 
			? string.Format("Lv.{0}", AppData.SpecLevel[data.Index])
				: string.Format("Lv.{0} (MAX Lv.{1})", AppData.SpecLevel[data.Index], data.MaxLevel);
		txtX.text = data.EffectXDesc;
		txtY.text = data.EffectYDesc;
		objNext.SetActive(!(data.MaxLevel == AppData.SpecLevel[data.Index]));
		txtNextX.text = data.EffectNextXDesc;
		txtNextY.text = data.EffectNextYDesc;
		int price = SpecPanel.Price;
		spent = data.Spent;
		// Cost grows with the base price plus the diamonds spent: a sum of 100 gives log10 = 2,
		// then 5^2 = 25, then (25 + 35) * 10 = 600 coins.
		cost = (Mathf.RoundToInt(Mathf.Pow(5, Mathf.Log10(price+spent)))+35)*10;
		txtCoin.text = cost.ToString("N0");
		txtDiamond.text = spent.ToString("N0");
		salvaged = false;
	}

	public override void OnBtnOK()
	{
		if(salvaged)
			return;

		if(cost > AppData.Coin)
		{
			UIMessage.Instance.ShowLocalizedText("not_enough_coin", 3f);
			return;
		}

		salvaged = true;
		AppData.Coin -= cost;
		AppData.Gem += spent;
		// Moves every later slot one place forward to close the gap left by the salvaged spec.
		for(int i=data.SlotIndex;i<AppData.SpecCount;++i)
			AppData.SpecSlot[i] = AppData.SpecSlot[i+1];
		AppData.SpecCount--;
		AppData.SpecLevel[data.Index] = 0;
		SpecPanel.Instance.Create();
		SpecPanel.Instance.CheckNew();
		UIMessage.Instance.ShowLocalizedText("salvaged", 3f);
		IgaworksManager.Retention("Game", "Salvage");
		IgaworksManager.FirstTimeExperience("Game", "Salvage");
		// Closes only after a successful salvage; with too few coins the popup stays open.
		base.OnBtnOK();
	}
	
}
