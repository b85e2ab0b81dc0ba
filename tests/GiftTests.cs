// The gift panel, bulk upgrades, gifts that attack and the first-purchase tutorial.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GiftTests : GameTest
{
	const string Panel = "Canvas/GiftPanel";
	const string Row0 = Panel + "/content/0";
	const string Buy0 = Row0 + "/btnUpgrade/0";

	[Fact]
	public void BuyingGiftZeroShowsRowOneAndTheGiftAttacks()
	{
		Veteran(("key_date_point", 100), ("key_auto_touch_time", -1));
		Start();
		Assert.Equal("GIFT : 0", Text("Canvas/GamePanel/txtGift"));

		Click("Canvas/GamePanel/btnMenu/1");
		Assert.Equal("(0/30)", Text(Panel + "/txtCount"));
		Assert.True(Active(Row0 + "/imgNew"));
		Assert.False(Active(Panel + "/content/1"));
		Click(Buy0);

		Assert.Equal(1, AppData.ItemLevel[0]);
		Assert.Equal(75, AppData.DatePoint, 3);
		Assert.Equal("Lv.1", Text(Row0 + "/txtLevel"));
		Assert.Equal("5 DPS", Text(Row0 + "/txtDamage"));
		Assert.False(Active(Row0 + "/imgNew"));
		Assert.True(Active(Panel + "/content/1"));
		Assert.Equal("Lv.0", Text(Panel + "/content/1/txtLevel"));
		Assert.Equal("GIFT : 5", Text("Canvas/GamePanel/txtGift"));
		Click(Panel + "/btnClose");
		Wait(0.5f);

		// The owned gift's slot flies at the girl on its own: no taps, yet she loses HP.
		var slots = Player.Find("Canvas/GamePanel/giftSlotLeft").GetComponentsInChildren<UIGift>();
		Assert.Contains(slots, g => g.Index == 0);
		// Each of a side's fifteen slots has a place of its own.
		var all = Player.Find("Canvas/GamePanel/giftSlotLeft").GetComponentsInChildren<UIGift>(true);
		Assert.Equal(15, all.Select(g => ((RectTransform)g.transform).anchoredPosition).Distinct().Count());
		double hp = GirlManager.Instance.Current.CurrentHP;
		Wait(3.5f);
		Assert.True(GirlManager.Instance.Current.CurrentHP < hp || AppData.DateCount > 0);

		// The conveyor brings gift 0 up within one round of the 30 items and fires it with a damage number "5".
		bool shot = false;
		for (int i = 0; i < 160 && !shot; i++)
		{
			Wait(0.25f);
			shot = Player.Find("EffectManager").GetComponentsInChildren<EffectDamage>().Any(e => e.gameObject.activeInHierarchy && e.txtDamage.text == "5");
		}
		Assert.True(shot, "conveyor fired no gift");
	}

	[Fact]
	public void LongPressBuysTenAndHundredLevelsAtTheirSummedPrice()
	{
		Veteran(("key_date_point", 3000000), ("key_auto_touch_time", -1));
		Start();
		Click("Canvas/GamePanel/btnMenu/1");
		Assert.False(Active(Row0 + "/btnUpgrade/1"));

		// A press shorter than half a second shows nothing; a longer one shows x10 and x100.
		Assert.True(game.Down(Buy0));
		Wait(0.3f);
		Assert.False(Active(Row0 + "/btnUpgrade/1"));
		Wait(0.3f);
		Assert.True(game.Up(Buy0));
		Assert.True(Active(Row0 + "/btnUpgrade/1") && Active(Row0 + "/btnUpgrade/2"));

		// x10 from level 0: 25 for the first level, then 50 * 1.075^l for levels 1-9.
		double ten = 25 + Enumerable.Range(1, 9).Sum(l => 50 * Math.Pow(1.075, l));
		Click(Row0 + "/btnUpgrade/1");
		Assert.Equal(10, AppData.ItemLevel[0]);
		Assert.Equal(3000000 - ten, AppData.DatePoint, 0);
		Assert.Equal("Lv.10", Text(Row0 + "/txtLevel"));
		Assert.True(Active(Panel + "/content/1"));

		double hundred = Enumerable.Range(10, 100).Sum(l => 50 * Math.Pow(1.075, l));
		double before = AppData.DatePoint;
		Click(Row0 + "/btnUpgrade/2");
		Assert.Equal(110, AppData.ItemLevel[0]);
		Assert.Equal(before - hundred, AppData.DatePoint, hundred * 1e-4);
		// Level 110 has passed grade D (50) and C (100): the next grade named is B at 200, with a badge.
		Assert.Equal(string.Format(Loc("item_upgrade_desc"), 200, "B"), Text(Row0 + "/txtGrade"));
		Assert.True(Active(Row0 + "/imgGrade"));

		// The bulk buttons close two seconds after the last use; a tap after the long press buys one level again.
		Wait(2.2f);
		Assert.False(Active(Row0 + "/btnUpgrade/1"));
		Click(Buy0);
		Assert.Equal(111, AppData.ItemLevel[0]);

		// Five levels below the cap, x100 buys and charges those five only.
		game.Quit();
		Save(("key_item_level_00", 6995), ("key_date_point", 1e230));
		Start();
		Click("Canvas/GamePanel/btnMenu/1");
		game.Down(Buy0);
		Wait(0.6f);
		game.Up(Buy0);
		double five = Enumerable.Range(6995, 5).Sum(l => 50 * Math.Pow(1.075, l));
		Click(Row0 + "/btnUpgrade/2");
		Assert.Equal(7000, AppData.ItemLevel[0]);
		Assert.Equal(1e230 - five, AppData.DatePoint, five * 1e-2);
	}

	[Fact]
	public void FirstPurchaseTutorialPointsAtGiftZeroThenHintsAndGrantsAutoTouch()
	{
		// Past the skill hint (tutorial 1): buying the first skill level moves on to the gift hint.
		Save(("key_tutorial", 1), ("key_tutorial_flag_3", true), ("key_tutorial_flag_24", true), ("key_date_point", 100), ("key_auto_touch_time", -1));
		Start();
		Click("Canvas/GamePanel/btnMenu/0");
		Click("Canvas/SkillPanel/content/0/btnUpgrade/0");
		Click("Canvas/SkillPanel/btnClose");
		// The gift hint comes with the next love points earned: date her to the end and collect a heart.
		int dates = AppData.DateCount;
		while (AppData.DateCount == dates)
			Click("Canvas/GamePanel/btnTouch");
		Wait(1f);
		double points = AppData.DatePoint;
		Click("HeartPool/UIHeart(Clone)");
		Assert.True(AppData.DatePoint > points);
		Assert.True(Active("Canvas/GamePanel/hands/1"));

		Click("Canvas/GamePanel/btnMenu/1");
		Assert.False(Active("Canvas/GamePanel/hands/1"));
		Assert.True(Active(Buy0 + "/hand"));
		Click(Buy0);
		Assert.False(Active(Buy0 + "/hand"));
		Assert.Equal(4, UserDataManager.GetInt("key_tutorial"));

		Click(Panel + "/btnClose");
		string hint = string.Format(Loc("tutorial_gift_hide"), 5);
		Assert.Equal(hint, Text("Canvas/GamePanel/UIMessage/txtMessage"));
		Assert.Equal(hint, Text("Canvas/GamePanel/UINotice/txtNotice"));
		Assert.True(AppData.AutoTouchTime < 0);
		Wait(2.1f);
		Assert.InRange(AppData.AutoTouchTime, 59f, 60f);
		Assert.Equal(Loc("auto_touch_desc"), Text("Canvas/GamePanel/UIMessage/txtMessage"));

		// Only once: a later visit that buys a level grants nothing more.
		AppData.AutoTouchTime = -1;
		AppData.DatePoint = 1000;
		Click("Canvas/GamePanel/btnMenu/1");
		Click(Buy0);
		Click(Panel + "/btnClose");
		Wait(2.5f);
		Assert.True(AppData.AutoTouchTime < 0);
	}

	[Fact]
	public void GiftMenuRefusalsMaxLevelAndNewMarks()
	{
		// Gift 0 neither owned nor affordable (25): refused.
		Veteran(("key_date_point", 20), ("key_auto_touch_time", -1));
		Start();
		Click("Canvas/GamePanel/btnMenu/1");
		Assert.False(Active(Panel));
		Assert.Equal(Loc("gift_level_not_reach"), Text("Canvas/GamePanel/UIMessage/txtMessage"));

		// Reaching the price lights the menu's new mark and opens the panel.
		AppData.DatePoint = 25;
		Assert.True(Active("Canvas/GamePanel/btnMenu/1/imgNew"));
		Click("Canvas/GamePanel/btnMenu/1");
		Assert.True(Active(Panel));
		Click(Panel + "/btnClose");
		Wait(0.5f);

		// Owned at the cap: MAX everywhere and no buying; the next row is shown but not affordable.
		game.Quit();
		Save(("key_item_level_00", 7000), ("key_date_point", 100));
		Start();
		Click("Canvas/GamePanel/btnMenu/1");
		Assert.Equal("Lv.MAX", Text(Row0 + "/txtLevel"));
		Assert.Equal(Loc("max_level"), Text(Row0 + "/txtEffect"));
		Assert.Equal("", Text(Buy0 + "/txtPrice"));
		Assert.False(game.Click(Buy0));
		Assert.Equal(string.Empty, Text(Row0 + "/txtGrade"));
		Assert.Equal("(1/30)", Text(Panel + "/txtCount"));
		Assert.False(game.Click(Panel + "/content/1/btnUpgrade/0"));
		Assert.False(Active(Panel + "/content/1/imgNew"));
		Assert.False(Active(Panel + "/content/2"));
		Assert.Equal(7000, AppData.ItemLevel[0]);
		Assert.Equal(100, AppData.DatePoint, 3);
	}
}
