// Shop rows, purchases through the billing stand-in, OneStore, free coins and events.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Each test seeds coins, skill times or event times, opens the shop and checks prices, refusals
/// and grants.
/// </summary>
public class ShopTests : GameTest
{
	const string Message = "Canvas/GamePanel/UIMessage/txtMessage";
	const string Row = "Canvas/ShopPanel/tmItem/";

	/// <summary>
	/// Real Unix seconds, used to seed save times that must match the game clock right after the
	/// start.
	/// </summary>
	static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

	void OpenShop()
	{
		// Menu button 3 toggles the shop, so a second call closes it, as the end of the first test
		// checks.
		Click("Canvas/GamePanel/btnMenu/3");
		Wait(0.5f);
	}

	[Fact]
	public void CoinRowsBuyAndRefuseWhenShort()
	{
		Veteran(("key_coin", 1600));
		Start();
		OpenShop();
		// Row 5 costs 1000, which takes the 1600 coins down to 600 and adds date points.
		Assert.Equal("1000", Text(Row + "5/txtPrice"));
		double points = AppData.DatePoint;

		Click(Row + "5/btnBuy");
		Assert.Equal("Thank you! Purchase complete.", Text(Message));
		Assert.Equal(600, AppData.Coin);
		Assert.True(AppData.DatePoint > points);

		int tickets = AppData.Ticket;
		// Row 6 takes 600 down to 100, so it costs 500 and gives ten tickets.
		Click(Row + "6/btnBuy");
		Assert.Equal(100, AppData.Coin);
		Assert.Equal(tickets + 10, AppData.Ticket);

		// Short of coins: both rows refuse and change nothing.
		points = AppData.DatePoint;
		// 100 coins are too few for either row; the checks below show that coins, tickets and
		// points are unchanged.
		Click(Row + "5/btnBuy");
		Assert.Equal("Not enough coins.", Text(Message));
		Click(Row + "6/btnBuy");
		Assert.Equal(100, AppData.Coin);
		Assert.Equal(tickets + 10, AppData.Ticket);
		Assert.Equal(points, AppData.DatePoint);

		// The menu button toggles the shop shut.
		OpenShop();
		Assert.False(Active("Canvas/ShopPanel"));
	}

	[Fact]
	public void SkillResetFollowsCooldownsRefusesWhenShortAndResets()
	{
		long now = Now;
		// Two skill times set to now put their gauges at the start of their cooldowns, which gives
		// the row 7 reset a price above 100.
		Veteran(("key_coin", 100), ("key_skill_level_01", 1), ("key_skill_level_02", 1), ("key_skill_time_00", now), ("key_skill_time_01", now));
		Start();
		OpenShop();
		Wait(1);
		int price = int.Parse(Text(Row + "7/txtPrice"));
		Assert.True(price > 100, price.ToString());
		// The button can be pressed even when the price is out of reach; the refusal comes from
		// the purchase itself, with its message.
		Assert.True(Player.Find(Row + "7/btnBuy").GetComponent<UnityEngine.UI.Button>().interactable);

		Wait(4);
		int later = int.Parse(Text(Row + "7/txtPrice"));
		// The reset price falls as the cooldowns run down, so four seconds later it is lower.
		Assert.True(later < price, later + " < " + price);

		Click(Row + "7/btnBuy");
		Assert.Equal("Not enough coins.", Text(Message));
		Assert.Equal(100, AppData.Coin);

		AppData.Coin = 1000;
		Wait(1);
		// The price is read again right before buying because it keeps changing, and the coins
		// must drop by exactly that amount.
		price = int.Parse(Text(Row + "7/txtPrice"));
		Click(Row + "7/btnBuy");
		Assert.Equal(1000 - price, AppData.Coin);
		Wait(1.1f);
		// Every gauge is ready again: nothing left to reset.
		Assert.Equal("0", Text(Row + "7/txtPrice"));
		Assert.False(Player.Find(Row + "7/btnBuy").GetComponent<UnityEngine.UI.Button>().interactable);
		Assert.Equal(1.0f, SkillManager.btnSkill[0].gaugeCooltime.value);
	}

	[Fact]
	public void StoreRowsAreDeclinedAndRestoreFindsNothing()
	{
		Veteran(("key_coin", 100));
		Start();
		OpenShop();
		Assert.Equal("13200 Coins", Text(Row + "2/txtName"));
		// Rows 1, 2, 4 and 8 are store products; with no approval each purchase is declined and
		// nothing is granted.
		foreach (string row in new[] { "1", "2", "4", "8" })
		{
			Click(Row + row + "/btnBuy");
			Wait(0.1f);
		}
		Assert.Equal(100, AppData.Coin);
		Assert.Equal(0, AppData.Gem);
		Assert.False(AppData.Premium);
		Assert.False(AppData.CheckBikiniAll());
		Assert.False(AppData.GetTutorial(25));
		Assert.True(Active(Row + "1"));
		Assert.NotEqual("Thank you! Purchase complete.", Text(Message));

		Click("Canvas/GamePanel/btnOption");
		Wait(0.5f);
		// Option item 4 restores purchases, and with nothing bought it grants neither premium nor
		// the bikini set.
		Click("Canvas/OptionPanel/items/4");
		Wait(0.1f);
		Assert.False(AppData.Premium);
		Assert.False(AppData.CheckBikiniAll());
	}

	[Fact]
	public void ApprovedPurchasesAreGrantedOnce()
	{
		Veteran(("key_coin", 100), ("key_event_start", 1));
		Start();
		Wait(1);
		OpenShop();

		// ApproveForTest lets one following purchase of that product succeed: 13200 coins plus
		// premium.
		UnityPurchasing.ApproveForTest("intothelove_coin_1320");
		Click(Row + "2/btnBuy");
		Wait(0.1f);
		Assert.Equal(100 + 13200, AppData.Coin);
		Assert.True(AppData.Premium);
		Assert.Equal("Thank you! Purchase complete.", Text(Message));
		// One approval pays for one purchase.
		Click(Row + "2/btnBuy");
		Wait(0.1f);
		Assert.Equal(100 + 13200, AppData.Coin);

		UnityPurchasing.ApproveForTest(ShopPanel.ITEM_BIKINI_ALL);
		Click(Row + "8/btnBuy");
		Wait(0.1f);
		Assert.True(AppData.CheckBikiniAll());
		// Once the bikini set is owned, row 8 hides its buy button.
		Assert.False(Active(Row + "8/btnBuy"));

		// The event's product ends the event and closes its popup.
		Click("Canvas/GamePanel/UIEventTimer");
		// key_event_start 1 made the event due, so its timer opens the event popup.
		Wait(0.5f);
		UnityPurchasing.ApproveForTest(ShopPanel.ITEM_EVENT_2640);
		Click("Canvas/EventPopup/btnBuy/0");
		Wait(1.5f);
		// The event product adds 26400, for 39700 in all, and ends the event.
		Assert.Equal(100 + 13200 + 26400, AppData.Coin);
		Assert.False(Active("Canvas/EventPopup/Box"));
		Assert.False(Active("Canvas/GamePanel/UIEventTimer"));
	}

	[Fact]
	public void OneStoreAsksHistoryAndReadsItsAnswersWithoutGranting()
	{
		Veteran(("key_coin", 100));
		Start();
		Wait(0.5f);
		// At start the store asks for the purchase history through the Android bridge;
		// AndroidJavaObject.Calls records those calls.
		Assert.Contains("com.onestore.iap.unity.RequestAdapter.requestPurchaseHistory", AndroidJavaObject.Calls);

		var store = SoldeFen.OneStoreIAP.Instance;
		// Each callback takes a JSON string; a history answer, three errors and a declined receipt
		// check must all be read without granting anything.
		store.CommandResponse("{\"api_version\":\"4\",\"method\":\"request_purchase_history\",\"result\":{\"code\":\"0000\",\"count\":1,\"product\":[{\"id\":\"0910100395\",\"status\":{\"code\":\"PH01\",\"message\":\"none\"}}]}}");
		store.CommandError("{\"requestId\":\"1\",\"errorCode\":\"E\",\"errorMessage\":\"no\"}");
		store.PaymentError("{\"requestId\":\"2\",\"errorCode\":\"E\",\"errorMessage\":\"no\"}");
		store.ReceiptVerificationError("{\"requestId\":\"3\",\"errorCode\":\"E\",\"errorMessage\":\"no\"}");
		store.ReceiptVerificationResponse("{\"status\":1,\"detail\":\"x\",\"message\":\"declined\",\"count\":0,\"product\":[]}");
		// A successful payment answer leads to a verifyReceipt call, yet coins and premium stay as
		// they were.
		store.PaymentResponse("{\"result\":{\"code\":\"0000\",\"txid\":\"t1\",\"receipt\":\"r1\"}}");
		Assert.Contains("com.onestore.iap.unity.RequestAdapter.verifyReceipt", AndroidJavaObject.Calls);
		Wait(0.1f);
		Assert.Equal(100, AppData.Coin);
		Assert.False(AppData.Premium);
	}

	[Fact]
	public void FreeCoinsByVideoOncePerIntervalAndOfferwallAnswers()
	{
		Veteran(("key_coin", 100));
		Start();
		OpenShop();
		// Row 0 opens the free-coin popup, which shows the video reward while the video is ready.
		Click(Row + "0/btnBuy");
		Wait(0.5f);
		Assert.Equal("Coin +10", Text("Canvas/FreeChargerPopup/txtVideo"));

		// The video pays 10 coins, and the label turns into the 15:00 wait.
		Click("Canvas/FreeChargerPopup/btnVideo");
		Wait(0.1f);
		Assert.Equal(110, AppData.Coin);
		Assert.Equal("You got 10 coins!", Text(Message));
		Assert.Equal("15:00", Text("Canvas/FreeChargerPopup/txtVideo"));

		// A second try within the interval pays nothing and says when the next coins are ready.
		Click("Canvas/FreeChargerPopup/btnVideo");
		Wait(0.1f);
		Assert.Equal(110, AppData.Coin);
		Assert.StartsWith("The next free coins are ready in", Text(Message));

		// The game clock ticks on, and the open popup with it: once the interval has passed the video pays again.
		Wait(UIShopListItem.INTERVAL_FREE_COIN);
		Assert.Equal("Coin +10", Text("Canvas/FreeChargerPopup/txtVideo"));
		Click("Canvas/FreeChargerPopup/btnVideo");
		Wait(0.1f);
		Assert.Equal(120, AppData.Coin);

		// The stand-in answers "no content" at once: the spinner is off again.
		Click("Canvas/FreeChargerPopup/btnOfferwall");
		// The offerwall's "no content" answer comes at once, so the spinner is already off and no
		// coins are added.
		Assert.False(Active("Canvas/FreeChargerPopup/rtmLoading"));
		Assert.Equal(120, AppData.Coin);
	}

	[Fact]
	public void DueEventShowsTimerAndPopup()
	{
		// A start time of 1 is long past, so the event is due at once; after two seconds its timer
		// starts with "99:5".
		Veteran(("key_event_start", 1));
		Start();
		Wait(2);
		Assert.True(Active("Canvas/GamePanel/UIEventTimer"));
		Assert.StartsWith("99:5", Text("Canvas/GamePanel/UIEventTimer/txtTimer"));
		int left = AppData.EventTime;
		Wait(2);
		// The event time drops by one each second.
		Assert.Equal(left - 2, AppData.EventTime);

		Click("Canvas/GamePanel/UIEventTimer");
		Wait(0.5f);
		Assert.True(Active("Canvas/EventPopup/btnBuy/3"));
		// Button 1's product has no approval, so the purchase is declined, the event goes on and
		// no gems arrive.
		Click("Canvas/EventPopup/btnBuy/1");
		Wait(0.1f);
		// Declined: the event goes on.
		Assert.True(AppData.EventTime > 0);
		Assert.Equal(0, AppData.Gem);
	}

	[Fact]
	public void EventWaitsUntilDueAndTimerHidesAtZero()
	{
		// Started just now: not due again; a running event with 2 ticks left shows, then hides.
		Veteran(("key_event_start", Now), ("key_event_time", 2));
		// A start time of now means the event is not due again; the saved 2 ticks run out, and the
		// timer hides and stays hidden.
		Start();
		Wait(0.5f);
		Assert.True(Active("Canvas/GamePanel/UIEventTimer"));
		Wait(2.5f);
		Assert.False(Active("Canvas/GamePanel/UIEventTimer"));
		Wait(2);
		Assert.False(Active("Canvas/GamePanel/UIEventTimer"));
	}
}
