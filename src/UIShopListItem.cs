/*
 * A single row of the shop list, whose Index picks one eItem case. Refresh fills the name,
 * description and price texts from localization and from the ShopPanel arrays Item, Price, Value
 * and Sale. Buy either spends AppData.Coin directly or hands a product id to InAppPurchaseManager.
 * The skill-reset row also subscribes OnTimer to TimeManager. Through OnTimer, that row recomputes
 * its price from the five skill buttons' cooldown gauges and writes it back into ShopPanel.Price,
 * where Buy later charges it.
 */
using SoldeFen;
using UnityEngine;
using UnityEngine.UI;

public class UIShopListItem : UIListItem
{
	public const long INTERVAL_FREE_COIN = 900L;

	public Image imgIcon;
	public Text txtName;
	public Text txtDesc;
	public Text txtPrice;
	public Button btnBuy;
	public Image imgNew;

	private float price;
	private int level;
	private float damage;

	/// <summary>
	/// The values are not in declaration order, because they are the row indexes themselves. Any
	/// index without a name here goes to the default branch of Refresh and Buy as a coin pack.
	/// </summary>
	public enum eItem
	{
		EventStarter = 1,
		FreeCoin = 0,
		LovePoint = 5,
		Ticket = 6,
		Obsession = -2,
		SkillReset = 7,
		BikiniAll = 8,
		Diamond199 = 4,
		Diamond999 = 13
	}

	public override void UpdateData(int index)
	{
		base.UpdateData(index);
		// The event starter row is shown only while TUTORIAL_EVENT_STARTER is unset.
		if (index == (int)eItem.EventStarter)
		{
			gameObject.SetActive(!AppData.GetTutorial(AppData.TUTORIAL_EVENT_STARTER));
		}
		// Refresh and Buy switch on Index, not on the index argument.
		Refresh();
		if (index == (int)eItem.SkillReset)
		{
			// Keeps the skill-reset price live by having TimeManager call OnTimer.
			TimeManager.Instance.AddTimerHandler(OnTimer);
		}
	}

	public override void Refresh()
	{
		switch ((eItem)Index)
		{
		case eItem.EventStarter:
			txtName.text = GoogleDocsLocalization.Instance.Get("shop_event_once_name");
			txtDesc.text = GoogleDocsLocalization.Instance.Get("shop_event_once_desc");
			txtPrice.text = InAppPurchaseManager.Instance.GetProductPrice(ShopPanel.Item[Index]);
			break;
		case eItem.FreeCoin:
			txtName.text = GoogleDocsLocalization.Instance.Get("shop_free_coin");
			txtDesc.text = GoogleDocsLocalization.Instance.Get("shop_free_coin_desc");
			txtPrice.text = GoogleDocsLocalization.Instance.Get("go");
			break;
		case eItem.LovePoint:
			// The same Girl.Bonus shown here is the amount Buy adds to DatePoint.
			txtDesc.text = string.Format(GoogleDocsLocalization.Instance.Get("shop_lovepoint_desc"), DataManager.Girl.Bonus.ToMetricPrefixString());
			txtPrice.text = ShopPanel.Price[Index].ToString();
			break;
		case eItem.Ticket:
			txtDesc.text = string.Format(GoogleDocsLocalization.Instance.Get("shop_ticket_desc"), ShopPanel.Value[Index]);
			txtPrice.text = ShopPanel.Price[Index].ToString();
			break;
		case eItem.Obsession:
			// Hidden while skill 5 is active, and Buy also refuses in that state, so the effect
			// cannot be bought twice.
			btnBuy.gameObject.SetActive(!SkillManager.Instance.IsActivated(5));
			txtPrice.text = ShopPanel.Price[Index].ToString();
			break;
		case eItem.SkillReset:
			txtName.text = string.Format(GoogleDocsLocalization.Instance.Get("shop_skill"), ShopPanel.Value[Index]);
			txtPrice.text = ShopPanel.Price[Index].ToString();
			// Overwrites the price just set with one computed from the current cooldowns.
			OnTimer(TimeManager.CurrentTime);
			break;
		case eItem.BikiniAll:
			btnBuy.gameObject.SetActive(!AppData.CheckBikiniAll());
			// Once all bikinis are owned, the row shows no button and an empty price.
			txtPrice.text = ((!AppData.CheckBikiniAll()) ? InAppPurchaseManager.Instance.GetProductPrice(ShopPanel.Item[Index]) : string.Empty);
			break;
		case eItem.Diamond199:
		case eItem.Diamond999:
			txtPrice.text = InAppPurchaseManager.Instance.GetProductPrice(ShopPanel.Item[Index]);
			txtName.text = string.Format(GoogleDocsLocalization.Instance.Get("shop_diamond"), ShopPanel.Value[Index]);
			break;
		default:
			txtPrice.text = InAppPurchaseManager.Instance.GetProductPrice(ShopPanel.Item[Index]);
			txtName.text = string.Format(GoogleDocsLocalization.Instance.Get("shop_coin"), ShopPanel.Value[Index]);
			txtDesc.text = string.Format(GoogleDocsLocalization.Instance.Get("shop_coin_desc"), ShopPanel.Sale[Index]);
			break;
		}
	}

	public void Buy()
	{
		switch ((eItem)Index)
		{
		case eItem.EventStarter:
			InAppPurchaseManager.Instance.Buy("intothelove_coin_200_gem_1", delegate
			{
			});
			break;
		case eItem.FreeCoin:
			FreeChargerPopup.Instance.Show();
			break;
		case eItem.LovePoint:
			// Each coin-priced item checks the balance before subtracting, so these branches never
			// take Coin below zero. On a shortfall they only show a 3-second message.
			if (AppData.Coin >= ShopPanel.Price[Index])
			{
				AppData.Coin -= ShopPanel.Price[Index];
				AppData.DatePoint += DataManager.Girl.Bonus;
				UIMessage.Instance.ShowLocalizedText("bought", 3f);
				IgaworksManager.Retention("Store", "Buy");
				IgaworksManager.FirstTimeExperience("Store", "Buy");
			}
			else
			{
				UIMessage.Instance.ShowLocalizedText("not_enough_coin", 3f);
			}
			break;
		case eItem.Ticket:
			if (AppData.Coin >= ShopPanel.Price[Index])
			{
				AppData.Coin -= ShopPanel.Price[Index];
				AppData.Ticket += ShopPanel.Value[Index];
				UIMessage.Instance.ShowLocalizedText("bought", 3f);
				IgaworksManager.Retention("Store", "Buy");
				IgaworksManager.FirstTimeExperience("Store", "Buy");
			}
			else
			{
				UIMessage.Instance.ShowLocalizedText("not_enough_coin", 3f);
			}
			break;
		case eItem.Obsession:
			if (SkillManager.Instance.IsActivated(5))
			{
				break;
			}
			if (AppData.Coin >= ShopPanel.Price[Index])
			{
				AppData.Coin -= ShopPanel.Price[Index];
				SkillManager.Instance.SkillStart(5);
				UIMessage.Instance.ShowLocalizedText("bought", 3f);
				// Re-runs Refresh so the buy button is hidden now that skill 5 is active.
				Refresh();
				IgaworksManager.Retention("Store", "Buy");
				IgaworksManager.FirstTimeExperience("Store", "Buy");
			}
			else
			{
				UIMessage.Instance.ShowLocalizedText("not_enough_coin", 3f);
			}
			break;
		case eItem.SkillReset:
		{
			if (AppData.Coin >= ShopPanel.Price[Index])
			{
				AppData.Coin -= ShopPanel.Price[Index];
				// Resets every button registered in SkillManager.btnSkill, not only the first five
				// that OnTimer reads.
				foreach (UISkillButton skillButton in SkillManager.btnSkill)
				{
					skillButton.ResetCooltime();
				}
				UIMessage.Instance.ShowLocalizedText("bought", 3f);
				IgaworksManager.Retention("Store", "Buy");
				IgaworksManager.FirstTimeExperience("Store", "Buy");
			}
			else
			{
				UIMessage.Instance.ShowLocalizedText("not_enough_coin", 3f);
			}
			break;
		}
		case eItem.BikiniAll:
			InAppPurchaseManager.Instance.Buy("intothelove_bikini", delegate
			{
				// After a successful purchase, redraws this row so the button and price disappear.
				ShopPanel.Instance.RefreshItem((int)eItem.BikiniAll);
			});
			break;
		case eItem.Diamond199:
		case eItem.Diamond999:
			// The product id is built from the row's Value; for example, a Value of 10 gives
			// "intothelove_gem_10".
			InAppPurchaseManager.Instance.Buy(string.Format("intothelove_gem_{0}", ShopPanel.Value[Index]), delegate
			{
			});
			break;
		default:
			// The coin product id uses a tenth of the Value; for example, a Value of 1000 gives
			// "intothelove_coin_100".
			InAppPurchaseManager.Instance.Buy(string.Format("intothelove_coin_{0}", ShopPanel.Value[Index] / 10), delegate
			{
			});
			break;
		}
	}

	/// <summary>
	/// The time argument is unused. Each gauge holds curCooltime divided by Cooltime, so a value of
	/// 1 means that skill is ready. The price is 10 times the larger of 1 and the truncated (5
	/// minus the sum) times 20. For example, a sum of 4.5 gives 10 × 10 = 100, and a sum of 0 gives
	/// 1000. When the sum reaches 5, the formula gives 10, but the button is disabled and shows
	/// "0".
	/// </summary>
	private void OnTimer(long time)
	{
		float gaugeSum = 0f;
		for (int i = 0; i < 5; i++)
		{
			gaugeSum += SkillManager.btnSkill[i].gaugeCooltime.value;
		}
		ShopPanel.Price[Index] = Mathf.Max(1, (int)((5f - gaugeSum) * 20f)) * 10;
		if (gaugeSum < 5f)
		{
			btnBuy.interactable = true;
			txtPrice.text = ShopPanel.Price[Index].ToString();
		}
		else
		{
			btnBuy.interactable = false;
			txtPrice.text = "0";
		}
	}
}
