// Quests, rebirth, daily attendance, the first-play bonus timer and the dice bonus, as a player runs them.
using System;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
	const string HUD = "Canvas/GamePanel/";
	const string Quest = "Canvas/QuestPanel/content/";
	const string Days = "Canvas/AttendancePopup/items/";

	[Fact]
	public void QuestReachesItsGoalAndPays()
	{
		// Ten dates exactly meet quest 0's first goal of 10, so within a second of starting its
		// HUD badge is lit.
		Claimed(("key_date_count", 10), ("key_coin", 5));
		Start();
		Wait(1);
		Assert.True(GamePanel.Instance.imgQuestNew[0].activeSelf);

		Click(HUD + "btnQuest");
		Wait(0.5f);
		Assert.Equal("10/10", Text(Quest + "0/txtCount"));
		// Claiming pays 10 coins (5 → 15) and raises the quest to level 1 with a next goal of 100
		// dates. game.Click returning false shows the button no longer takes a click, and the
		// badge goes out.
		Click(Quest + "0/btnUpgrade");

		Assert.Equal(15, AppData.Coin);
		Assert.Equal(1, AppData.QuestLevel[0]);
		Assert.Equal("Go on 100 dates", Text(Quest + "0/txtName"));
		Assert.Equal("10/100", Text(Quest + "0/txtCount"));
		Assert.False(game.Click(Quest + "0/btnUpgrade"));
		Assert.False(GamePanel.Instance.imgQuestNew[0].activeSelf);
	}

	[Fact]
	public void EveryCountedValueLightsTheQuestBadge()
	{
		Claimed();
		Start();
		Wait(1);
		// Each entry pairs a label, used as the assertion's failure message, with a change to one
		// counted value.
		var raise = new (string what, Action raise)[]
		{
			("dates", () => AppData.DateCount = 10),
			("love points", () => AppData.TotalDatePoint = 1000),
			("level", () => AppData.Level = 4),
			("gift levels", () => AppData.GiftLevelUp = 10),
			("notes", () => AppData.NoteCount = 3),
			("skill 1", () => AppData.SetSkillCount(1, 1)),
			("skill 4", () => AppData.SetSkillCount(4, 1)),
			("gems", () => AppData.Gem += 10),
			("specs", () => AppData.SpecCount = 1),
			("rebirths", () => AppData.Rebirth = 1),
		};
		foreach (var (what, act) in raise)
		{
			// The badge is switched off before each change, so that only that change can turn it
			// back on.
			GamePanel.Instance.imgQuestNew[0].SetActive(false);
			act();
			Assert.True(GamePanel.Instance.imgQuestNew[0].activeSelf, what);
		}
		Assert.Empty(Player.Errors);

		// One-level quests: the review's Go opens the store and counts; once paid the row rests without a button.
		Click(HUD + "btnQuest");
		Wait(0.5f);
		// Row 14's Go raises AppData.Review to 1 and hides itself. Claiming afterwards pays 200
		// coins and leaves the count showing 1.
		Click(Quest + "14/btnGo");
		Assert.Equal(1, AppData.Review);
		Assert.False(Active(Quest + "14/btnGo"));
		int coin = AppData.Coin;
		Click(Quest + "14/btnUpgrade");
		Assert.Equal(coin + 200, AppData.Coin);
		Assert.False(Active(Quest + "14/btnUpgrade"));
		Assert.Equal("1", Text(Quest + "14/txtCount"));
	}

	[Fact]
	public void RebirthRunsEndToEnd()
	{
		// The save holds stored level 99 (100 on screen) and 3000 gift level-ups. The popup,
		// opened from skill row 6, shows a level bonus of 4 and a gift bonus of 3, their sum 7,
		// and a total of 14, which is exactly the gem count after OK.
		Claimed(("key_skill_level_00", 150), ("key_skill_level_01", 1), ("key_skill_level_02", 1), ("key_skill_level_03", 1),
			("key_skill_level_04", 1), ("key_skill_level_05", 1), ("key_level", 99), ("key_gift_levelup", 3000), ("key_date_point", 12345));
		Start();
		Wait(1);
		Click(HUD + "btnMenu/0");
		Wait(1);
		Click("Canvas/SkillPanel/content/6/btnUpgrade/0");
		Wait(0.5f);
		Assert.Equal("4", Text("Canvas/RebirthPopup/txtLevelBonus"));
		Assert.Equal("3", Text("Canvas/RebirthPopup/txtGiftBonus"));
		Assert.Equal("7", Text("Canvas/RebirthPopup/txtTotalBonus"));
		Assert.Equal("14", Text("Canvas/RebirthPopup/txtTotal"));
		// The next-bonus row names level 110, and the date-days column runs from 70 and 80 up to
		// 4,000.
		Assert.Equal("Level 110 bonus", Text("Canvas/RebirthPopup/txtNextLevel/0"));
		Assert.StartsWith("70\n80\n", Text("Canvas/RebirthPopup/txtDateDays"));
		Assert.EndsWith("\n4,000", Text("Canvas/RebirthPopup/txtDateDays"));

		// The bonus table opens scrolled to 1 - 20/3930 ≈ 0.9949, checked to four decimals.
		Assert.Equal(1f - 20f / 3930f, RebirthPopup.Instance.tableBonus.verticalNormalizedPosition, 4);
		// A heart spawned just before OK must be cleared by the rebirth.
		HeartPool.Instance.Spawn(5.0);
		Assert.True(Active("HeartPool/UIHeart(Clone)"));

		Click("Canvas/RebirthPopup/btnOK");
		Assert.False(Active("HeartPool/UIHeart(Clone)"));
		// After OK, skill 0 drops back to 1 rather than 0, while skill 5 and every stored progress
		// value go to 0 and no skill button shows.
		Assert.Equal("Mia", Text(HUD + "UIHP/objName/txtName"));
		Assert.Equal(14, AppData.Gem);
		Assert.Equal(1, AppData.Rebirth);
		Assert.Equal(0, AppData.Level);
		Assert.Equal(0, AppData.StageCount);
		Assert.Equal(0, AppData.DatePoint);
		Assert.Equal(0, AppData.GiftLevelUp);
		Assert.Equal(1, AppData.SkillLevel[0]);
		Assert.Equal(0, AppData.SkillLevel[5]);
		Assert.All(GamePanel.Instance.btnSkill, b => Assert.False(b.activeSelf));
		Assert.Equal("1", Text(HUD + "txtLevel"));

		// Go as soon as it shows, while the description lines still fade in: they end at their own size.
		while (!Active("Canvas/RebirthPanel/btnGo"))
			Wait(0.05f);
		// By then a ticket has been granted and a new man name chosen. ManName is formatted with
		// two digits, so a value of 3 would look up man_name_03 for the first description line.
		Assert.Equal(1, AppData.Ticket);
		Assert.NotEqual(0, AppData.ManName);
		Assert.Equal(GoogleDocsLocalization.Instance.Get("man_name_" + AppData.ManName.ToString("00")), Text("Canvas/RebirthPanel/txtDesc/0"));
		Click("Canvas/RebirthPanel/btnGo");
		Assert.Equal(GoogleDocsLocalization.Instance.Get("rebirth_success"), Text(HUD + "UIMessage/txtMessage"));

		Wait(1);
		// One second after Go, every description line is at x scale 1 even though its fade-in was
		// cut short.
		Assert.All(RebirthPanel.Instance.txtDesc, t => Assert.Equal(1f, t.transform.localScale.x, 4));
		Click(HUD + "btnMenu/0");
		Wait(1);
		// The skill row now reads Lv.1 together with the rebirth count.
		Assert.Equal("Lv.1 (Rebirth 1)", Text("Canvas/SkillPanel/content/0/txtLevel"));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void RebirthPopupBonusesAndCancel()
	{
		// Stored level 74 gives a level bonus of 1, and the next two rows list 80 → 2 and 90 → 3,
		// one more per ten levels.
		Claimed(("key_level", 74), ("key_man_name", 3));
		Start();
		Wait(1);
		RebirthPopup.Instance.Show();
		Wait(0.5f);
		Assert.Equal("1", Text("Canvas/RebirthPopup/txtLevelBonus"));
		Assert.Equal("Level 80 bonus", Text("Canvas/RebirthPopup/txtNextLevel/0"));
		Assert.Equal("2", Text("Canvas/RebirthPopup/txtNextLevelBonus/0"));
		Assert.Equal("Level 90 bonus", Text("Canvas/RebirthPopup/txtNextLevel/1"));
		Assert.Equal("3", Text("Canvas/RebirthPopup/txtNextLevelBonus/1"));

		// Cancel hides the popup and leaves level, rebirth count and gems untouched.
		Click("Canvas/RebirthPopup/btnCancel");
		Wait(0.5f);
		Assert.False(Active("Canvas/RebirthPopup"));
		Assert.Equal(74, AppData.Level);
		Assert.Equal(0, AppData.Rebirth);
		Assert.Equal(0, AppData.Gem);

		// Below level 60 a rebirth pays nothing but still counts, and the new man is never the last one.
		AppData.Level = 40;
		RebirthPopup.Instance.Show();
		Wait(0.5f);
		Assert.Equal("0", Text("Canvas/RebirthPopup/txtTotal"));
		Click("Canvas/RebirthPopup/btnOK");
		Assert.Equal(0, AppData.Gem);
		Assert.Equal(1, AppData.Rebirth);
		Assert.NotEqual(3, AppData.ManName);
	}

	[Fact]
	public void AttendanceIsClaimedOnceADay()
	{
		// A veteran save with nothing claimed opens the attendance board. Day 0's tile pulses, and
		// game.Click returning false shows that day 1 takes no click.
		Veteran(("key_coin", 5));
		Start();
		Wait(1);
		Assert.True(Active("Canvas/AttendancePopup"));
		Assert.True(Player.Find(Days + "0").GetComponent<UITweenScale>().enabled);
		Assert.False(game.Click(Days + "1"));

		// Day 0 pays 10 coins (5 → 15) and moves BonusDays to 1. Afterwards neither tile can be
		// clicked and the coins stay at 15.
		Click(Days + "0");
		Assert.Equal(15, AppData.Coin);
		Assert.Equal("You got 10 coins!", Text(HUD + "UIMessage/txtMessage"));
		Assert.Equal(1, AppData.BonusDays);
		Assert.False(game.Click(Days + "0"));
		Assert.False(game.Click(Days + "1"));
		Assert.Equal(15, AppData.Coin);

		// The same day the board does not open again.
		Restart();
		Wait(1);
		Assert.False(Active("Canvas/AttendancePopup"));
	}

	[Fact]
	public void AttendanceRewardsAndWrapAfterDay28()
	{
		// With 27 days claimed, day 26 shows its clear mark and no longer pulses. Day 27, the last
		// tile, brings gems to 23 and wraps BonusDays back to 0.
		Veteran(("key_bonus_days", 27), ("key_bonus_last_date", 20000101));
		Start();
		Wait(1);
		Assert.True(Active(Days + "26/imgClear"));
		Assert.False(Player.Find(Days + "26").GetComponent<UITweenScale>().enabled);
		Click(Days + "27");
		Assert.Equal(23, AppData.Gem);
		Assert.Equal(0, AppData.BonusDays);

		// The next day the board starts again at day 1; day 8 gives a bikini to a girl without one.
		Save(("key_bonus_last_date", 20000101), ("key_bonus_days", 7));
		Start();
		Wait(1);
		Assert.Equal("BIKINI", Text(Days + "7/txtCount"));
		Click(Days + "7");
		// The loop counts girls 0 to 17 whose clear value is 2, and exactly one must have it after
		// the claim.
		int bikinis = 0;
		for (int i = 0; i < 18; i++)
			if (AppData.GetGirlClear(i) == 2) bikinis++;
		Assert.Equal(1, bikinis);
		Assert.EndsWith("swimsuit is yours!", Text(HUD + "UIMessage/txtMessage"));
	}

	[Fact]
	public void FirstPlayBonusTimerPaysItsCoins()
	{
		// At stored level 4 the bonus timer stays hidden until the romance panel (menu button 2)
		// has been opened and closed. Then it counts down from 9:59.
		Claimed(("key_level", 4), ("key_coin", 5));
		Start();
		Wait(1);
		Assert.False(Active(HUD + "UIBonusTimer"));
		Click(HUD + "btnMenu/2");
		Wait(1);
		Click("Canvas/ProposalPanel/btnClose");
		Wait(1);
		Assert.True(Active(HUD + "UIBonusTimer"));
		Assert.Equal("9:59", Text(HUD + "UIBonusTimer/txtTimer"));
		// After a minute the reminder says 9 minutes remain.
		Wait(60);
		Assert.Equal("Keep playing 9 more min. for a bonus!", Text(HUD + "UIMessage/txtMessage"));

		// Too early: nothing drops.
		Click(HUD + "UIBonusTimer");
		Assert.True(Active(HUD + "UIBonusTimer"));
		Assert.False(Active("HeartPool/UICoin(Clone)"));

		// 540 s more makes ten minutes in all. The click then hides the timer and sets tutorial
		// flag 14, and four seconds later the 10 × 100 coins have been collected: 5 + 1000.
		Wait(540);
		Click(HUD + "UIBonusTimer");
		Assert.False(Active(HUD + "UIBonusTimer"));
		Assert.True(AppData.GetTutorial(14));
		Wait(4);
		Assert.Equal(5 + 10 * 100, AppData.Coin);
		Assert.Empty(Player.Errors);

		// Paid once: closing the romance panel again starts nothing.
		Click(HUD + "btnMenu/2");
		Wait(1);
		Click("Canvas/ProposalPanel/btnClose");
		Wait(1);
		Assert.False(Active(HUD + "UIBonusTimer"));
	}

	[Fact]
	public void DiceBonusPaysAndWaitsForTheNextInterval()
	{
		Claimed();
		Start();
		Wait(1);
		Assert.True(Active(HUD + "UIBonus"));
		// Seeding fixes the roll, and unit, 1 % of the girl's Bonus, is what one point on the die
		// is worth.
		UnityEngine.Random.InitState(7);
		double unit = DataManager.Girl.Bonus * 0.01;
		// Clicking hides the dice and stamps BonusTime with the current time, but the love points
		// are not paid yet.
		Click(HUD + "UIBonus");
		Assert.False(Active(HUD + "UIBonus"));
		Assert.Equal(TimeManager.CurrentTime, UserDataManager.BonusTime);
		Assert.Equal(0, AppData.DatePoint);
		// The shown bonus is parsed back from its metric-prefix text and divided by unit. Rounding
		// removes the display's rounding and leaves the face, from 1 to 6.
		double dice = Math.Round(SoldeFen.Utils.ToMetricPrefixNumber(Text(HUD + "txtBonusPoint")) / unit);
		Assert.InRange(dice, 1, 6);
		// After 2.5 s the love points equal unit × face to six decimals, and the dice sound has
		// played.
		Wait(2.5f);
		Assert.Equal(unit * dice, AppData.DatePoint, 6);
		Assert.Contains("dice", NGUITools.Played);

		// The next sync finds the interval not yet over; once it is, the dice come back.
		game.Pause();
		game.Resume();
		Wait(1);
		Assert.False(Active(HUD + "UIBonus"));
		// (Game time runs ahead of the wall clock the server answers, hence the extra minute.)
		UserDataManager.BonusTime -= TimeManager.BonusInterval + 60;
		game.Pause();
		game.Resume();
		Wait(1);
		Assert.True(Active(HUD + "UIBonus"));
	}
}
