// Specs (spec panel, spec popup, their effects, cloud save) and real girls.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests seed gems, coins and spec or real-girl levels, then check prices, texts and the tap, love
/// point and reward bonuses.
/// </summary>
public class SpecTests : GameTest
{
	const string Message = "Canvas/GamePanel/UIMessage/txtMessage";
	const string Panel = "Canvas/SpecPanel/";

	void OpenSpecs()
	{
		// Menu button 4 opens the spec panel.
		Click("Canvas/GamePanel/btnMenu/4");
		Wait(0.5f);
	}

	static double Metric(string text)
	{
		// Takes the text after ": " — in "TAP : 7", IndexOf(':') + 2 lands on "7" — and parses it
		// with metric prefixes so that values like "1.23K" compare as numbers.
		return SoldeFen.Utils.ToMetricPrefixNumber(text.Substring(text.IndexOf(':') + 2));
	}

	[Fact]
	public void BuyTwoSpecsRaisesTapAndSalvageOne()
	{
		Veteran(("key_gem", 10), ("key_coin", 3000), ("key_skill_level_00", 60));
		Start();
		// Seeded after the start so that the two spec draws are fixed.
		UnityEngine.Random.InitState(1);
		OpenSpecs();
		double tap = Metric(Text("Canvas/GamePanel/txtTap"));
		Assert.Equal("(0/20)", Text(Panel + "txtCount"));

		Click(Panel + "btnBuy");
		Wait(2);
		string first = Text("Canvas/SpecGetPanel/txtName");
		Assert.Contains("All damage +10%", Text("Canvas/SpecGetPanel/txtDesc"));
		Click("Canvas/SpecGetPanel/btnGo");
		Wait(1.5f);
		Assert.Equal("(1/20)", Text(Panel + "txtCount"));
		// The first spec cost 1 gem (10 → 9); the next costs 3 (9 → 6).
		Assert.Equal("3", Text(Panel + "txtPrice"));
		Assert.Equal(9, AppData.Gem);
		Assert.Equal(first, Text(Panel + "content/0/txtName"));
		Assert.Equal("Lv.1", Text(Panel + "content/0/txtLevel"));

		Click(Panel + "btnBuy");
		Wait(2);
		string second = Text("Canvas/SpecGetPanel/txtName");
		Assert.NotEqual(first, second);
		Click("Canvas/SpecGetPanel/btnGo");
		Wait(1.5f);
		Assert.Equal("(2/20)", Text(Panel + "txtCount"));
		Assert.Equal(6, AppData.Gem);
		// Each spec adds 10% to all damage.
		Assert.Equal(tap * 1.2, Metric(Text("Canvas/GamePanel/txtTap")), tap * 0.02);
		// Two specs at +10% each give 1.2 times the tap, within 2%; cloud.json next to the save
		// file records the count.
		string cloud = File.ReadAllText(Path.Combine(Path.GetDirectoryName(SaveFile), "cloud.json"));
		Assert.Contains("\"key_real_count\":\"2\"", cloud);

		Click(Panel + "content/0");
		Wait(0.5f);
		// The coin cost may carry thousands separators; the release spends those coins and returns
		// 1 gem (6 → 7).
		int cost = int.Parse(Text("Canvas/SpecPopup/txtCoin"), System.Globalization.NumberStyles.AllowThousands);
		Assert.Equal("1", Text("Canvas/SpecPopup/txtDiamond"));
		Click("Canvas/SpecPopup/btnOK");
		Wait(0.5f);
		Assert.Equal("Released. Your gems came back.", Text(Message));
		Assert.Equal(3000 - cost, AppData.Coin);
		Assert.Equal(7, AppData.Gem);
		Assert.Equal("(1/20)", Text(Panel + "txtCount"));
		// The remaining spec moves up to slot 0, and slot 1 is hidden or blank.
		Assert.Equal(second, Text(Panel + "content/0/txtName"));
		Assert.False(Active(Panel + "content/1/txtName") && Text(Panel + "content/1/txtName") != "");
		// One spec left: 1.1 times the tap.
		Assert.Equal(tap * 1.1, Metric(Text("Canvas/GamePanel/txtTap")), tap * 0.02);
	}

	[Fact]
	public void SpecRefusalsLevelsAndBuyHint()
	{
		// Spec 3: X 2 +2 a level (love points), Y 10 +2 a level (damage), max 50; spec 0 at its max.
		Veteran(("key_gem", 0), ("key_coin", 0), ("key_real_count", 2), ("key_real_slot_00", 3), ("key_real_level_03", 3),
			("key_real_slot_01", 0), ("key_real_level_00", 50), ("key_tutorial_flag_9", true));
		// key_tutorial_flag_9 set makes the buy hint show and set flag 10, so it shows once.
		Start();
		OpenSpecs();
		// After a rebirth the buy hint shows once.
		Assert.True(Active(Panel + "hand"));
		Assert.True(AppData.GetTutorial(10));
		// With two specs owned the price is 7, against 3 with one in the test above.
		Assert.Equal("7", Text(Panel + "txtPrice"));

		Click(Panel + "btnBuy");
		Assert.Equal("Not enough gems.", Text(Message));
		Assert.Equal(2, AppData.SpecCount);

		Click(Panel + "content/0");
		Wait(0.5f);
		// At level 3: X = 2 + 2×2 = 6 and next 8; Y = 10 + 2×2 = 14 and next 16.
		Assert.Equal("Lv.3 (MAX Lv.50)", Text("Canvas/SpecPopup/txtLevel"));
		Assert.Equal("All love points +6%", Text("Canvas/SpecPopup/txtX"));
		Assert.Equal("All damage +14%", Text("Canvas/SpecPopup/txtY"));
		Assert.Equal("All love points +8%", Text("Canvas/SpecPopup/txtNextX"));
		Assert.Equal("All damage +16%", Text("Canvas/SpecPopup/txtNextY"));
		Assert.True(Active("Canvas/SpecPopup/objNext"));
		Click("Canvas/SpecPopup/btnOK");
		// With no coins the upgrade is refused and the level stays 3.
		Assert.Equal("Not enough coins.", Text(Message));
		Assert.Equal(2, AppData.SpecCount);
		Assert.Equal(3, AppData.SpecLevel[3]);
		Click("Canvas/SpecPopup/btnCancel");
		Wait(0.5f);

		Click(Panel + "content/1");
		Wait(0.5f);
		// Spec 0 is at its maximum of 50, so the next-level block is hidden.
		Assert.False(Active("Canvas/SpecPopup/objNext"));
	}

	[Fact]
	public void RealGirlToggledInAndOutOfTheRotation()
	{
		// Real girl 3 (Girl index 21) unlocked, in the rotation and on screen.
		Veteran(("key_new_real_level_03", 2), ("key_new_real_show_03", 1), ("key_new_real_level_11", 5), ("key_last_girl", 21));
		// key_new_real_level_11 is tab 1's item 3 (eight to a tab: 11 = 8 + 3), shown as Lv.5 at
		// the end.
		Start();
		UnityEngine.Random.InitState(2);
		// With a real girl on screen the normal name is hidden and the real name shows.
		Assert.False(Active("Canvas/GamePanel/UIHP/objName"));
		Assert.NotEqual("", Text("Canvas/GamePanel/UIHP/txtRealName"));

		Click("Canvas/GamePanel/btnReal");
		Wait(0.5f);
		Assert.Equal("Lv.2", Text("Canvas/RealPopup/items/3/txtLevel"));
		Assert.Equal("ON", Text("Canvas/RealPopup/items/3/txtToggle"));
		// Locked entries are drawn at half alpha, unlocked ones at full.
		Assert.Equal(0.5f, Player.Find("Canvas/RealPopup/items/0/imgGirl").GetComponent<UnityEngine.UI.Image>().color.a);
		Assert.Equal(1f, Player.Find("Canvas/RealPopup/items/3/imgGirl").GetComponent<UnityEngine.UI.Image>().color.a);
		// A locked one does not open.
		Click("Canvas/RealPopup/items/0");
		Wait(0.5f);
		Assert.False(Active("Canvas/RealGirlPanel"));

		Click("Canvas/RealPopup/items/3");
		Wait(2);
		Assert.Equal("Campus Girl", Text("Canvas/RealGirlPanel/txtName"));
		Assert.Equal("Lv.2: tap damage +2%", Text("Canvas/RealGirlPanel/txtDesc"));
		Assert.True(Player.Find("Canvas/RealGirlPanel/toggles/btnOn").GetComponent<UnityEngine.UI.Toggle>().isOn);

		// Out while on screen: her date ends and a girl of the rotation comes.
		Click("Canvas/RealGirlPanel/toggles/btnOff");
		// Switching her off clears RealShow, removes her object and brings a normal girl.
		Wait(0.5f);
		Assert.Equal(0, AppData.RealShow[3]);
		Assert.False(Active("GirlManager/tmRealGirls/real03"));
		Assert.True(Active("Canvas/GamePanel/UIHP/objName"));

		Click("Canvas/RealGirlPanel/toggles/btnOn");
		Assert.Equal(1, AppData.RealShow[3]);
		// btnGo returns to the popup, where her toggle reads ON again.
		Click("Canvas/RealGirlPanel/btnGo");
		Wait(2);
		Assert.Equal("ON", Text("Canvas/RealPopup/items/3/txtToggle"));

		Click("Canvas/RealPopup/btnTab/1");
		Assert.Equal("Lv.5", Text("Canvas/RealPopup/items/3/txtLevel"));
	}

	[Fact]
	public void RealGirlSwitchedOffOnScreenLeavesTheStagesRunning()
	{
		// Stage count 3, Touch level 40, and auto touch already spent, so only the taps below move
		// the stage.
		Veteran(("key_new_real_level_03", 2), ("key_new_real_show_03", 1), ("key_last_girl", 21), ("key_stage_count", 3), ("key_skill_level_00", 40), ("key_auto_touch_time", -1));
		Start();
		Click("Canvas/GamePanel/btnReal");
		Wait(0.5f);
		Click("Canvas/RealPopup/items/3");
		Wait(2);
		Click("Canvas/RealGirlPanel/toggles/btnOff");
		Wait(1);

		// Her date ended without a boss on: won dates still move the stage on.
		for (int i = 0; i < 40 && AppData.StageCount < 6; i++)
		{
			// Up to 40 taps 0.3 s apart; the loop ends early once StageCount reaches 6.
			Tap(1);
			Wait(0.3f);
		}
		Assert.Equal("6/10", Text("Canvas/GamePanel/UIHP/btnStageCount/txtStageCount"));
	}

	[Fact]
	public void RealGirlLevelsFeedTapAndLovePointBonuses()
	{
		Veteran(("key_skill_level_00", 60));
		Start();
		Click("Canvas/GamePanel/btnMenu/3");
		Wait(0.5f);
		// Baseline values come from this first start; the quit and Save below add levels to the
		// same save.
		double tap = Metric(Text("Canvas/GamePanel/txtTap"));
		string desc = Text("Canvas/ShopPanel/tmItem/5/txtDesc");
		double reward = DataManager.Girl.Reward;
		game.Quit();

		// Tab 0 levels raise tap damage, tab 3 levels love points: +100% each; spec 20 date love points +10%, damage +20%.
		Save(("key_new_real_level_00", 60), ("key_new_real_level_07", 40), ("key_new_real_level_24", 100), ("key_real_level_20", 1));
		Start();
		Click("Canvas/GamePanel/btnMenu/3");
		Wait(0.5f);
		// Real-girl tab 0 levels double the tap and spec 20 multiplies it by 1.2.
		Assert.Equal(tap * 2 * 1.2, Metric(Text("Canvas/GamePanel/txtTap")), tap * 0.02);
		// The second word of shop row 5's description is its love point amount, which tab 3's
		// levels double.
		double points = SoldeFen.Utils.ToMetricPrefixNumber(desc.Split(' ')[1]);
		double doubled = SoldeFen.Utils.ToMetricPrefixNumber(Text("Canvas/ShopPanel/tmItem/5/txtDesc").Split(' ')[1]);
		Assert.Equal(points * 2, doubled, points * 0.02);
		// The girl's reward is doubled and then multiplied by 1.1 from spec 20.
		Assert.Equal(reward * 2 * 1.1, DataManager.Girl.Reward, reward * 0.02);
	}
}
