// The start and the core loop: tapping, hearts, stages, the boss, levels and progress across a restart.
using UnityEngine;
using Xunit;

public class CoreTests : GameTest
{
	const string HUD = "Canvas/GamePanel/";
	const string HP = HUD + "UIHP/";

	[Fact]
	public void GameStartsWithAGirlAtFullHp()
	{
		// No saved progress is set up before Start, and the first girl is Mia at 29 HP. Her
		// current HP equals the maximum, which is what makes the bar read exactly 1.
		Start();
		Assert.Equal("Mia", Text(HP + "objName/txtName"));
		Assert.Equal(1f, UIHP.Instance.barHP.value);
		Assert.Equal("29", Text(HP + "txtHP"));
		Assert.Equal(GirlManager.Instance.Current.HP, GirlManager.Instance.Current.CurrentHP);
		Assert.True(GirlManager.Instance.Current.gameObject.activeInHierarchy);

		// The HUD is read only after three seconds of game time, and Player.Errors must still be
		// empty by then. The starting tap damage of 6 is the figure that every damage trace in
		// these tests builds on.
		Wait(3);
		Assert.Empty(Player.Errors);
		string screen = Screen(HUD.TrimEnd('/'));
		Assert.Contains("txtLevel: 1", screen);
		Assert.Contains("txtDPS: DPS : 0", screen);
		Assert.Contains("txtTap: TAP : 6", screen);
		Assert.Contains("txtGift: GIFT : 0", screen);
		Assert.Contains("txtCoin: 50", screen);
	}

	[Fact]
	public void TappingKillsHerAndHeartsBecomeLovePoints()
	{
		Start();
		Assert.True(Active(HUD + "hands/2"));
		// One tap deals the 6 shown as TAP, so 29 - 6 = 23 HP and the bar is 23/29 ≈ 0.793,
		// checked to three decimals. The first tap also hides the hint hands/2 and shows the
		// prompt.
		Tap(1);
		Assert.Equal("23", Text(HP + "txtHP"));
		Assert.Equal(23f / 29f, UIHP.Instance.barHP.value, 3);
		Assert.Equal("6", Text("EffectManager/Damage(Clone)/txtDamage"));
		Assert.False(Active(HUD + "hands/2"));
		Assert.Equal("Keep tapping her!", Text(HUD + "UIMessage/txtMessage"));
		// A second later the DPS readout equals the 6 dealt by that single tap.
		Wait(1);
		Assert.Equal("DPS : 6", Text(HUD + "txtDPS"));

		Girl first = GirlManager.Instance.Current;
		// Four more taps bring the total damage to 5 × 6 = 30, past her 29 HP. She is deactivated
		// and a different girl takes over at full HP. The stage counter reads 1/10, the date count
		// and the first girl's meet count are 1, and the new girl's index is saved under
		// key_last_girl.
		Tap(4);
		Assert.False(first.gameObject.activeSelf);
		Girl next = GirlManager.Instance.Current;
		Assert.NotSame(first, next);
		Assert.Equal(1f, UIHP.Instance.barHP.value);
		Assert.Equal("1/10", Text(HP + "btnStageCount/txtStageCount"));
		Assert.Equal(1, AppData.DateCount);
		Assert.Equal(1, AppData.GetGirlMeet(first.Index));
		Assert.Equal(next.Index, UserDataManager.GetInt("key_last_girl"));
		Assert.True(Active("HeartPool/UIHeart(Clone)"));
		// The defeat spawns a heart, but love points stay 0 until it is collected.
		Assert.Equal(0, AppData.DatePoint);

		// Collected by a click (or on its own after 2.5 s).
		Click("HeartPool/UIHeart(Clone)");
		Assert.Equal(1, AppData.DatePoint);
		Assert.Equal("1", Text(HUD + "UIDatePoint/txtDatePoint"));
		Assert.Equal("+1", Text("EffectManager/LovePoint(Clone)/txtLovePoint"));
		// Waiting past the pickup time adds nothing more, because the clicked heart paid once and
		// is gone.
		Wait(3);
		Assert.Equal(1, AppData.DatePoint);
		Assert.False(Active("HeartPool/UIHeart(Clone)"));

		// The next girl also dies in five taps. Waiting 2.6 s, beyond the 2.5 s pickup, collects
		// her heart without a click, so both spendable and total love points reach 2. Quest 1
		// counts that total against its 1.00K goal.
		Tap(5);
		Wait(2.6f);
		Assert.Equal(2, AppData.DatePoint);
		Assert.Equal(2, AppData.TotalDatePoint);
		Assert.Equal("2/1.00K", Text("Canvas/QuestPanel/content/1/txtCount"));
		Assert.Equal("2/10", Text(HP + "btnStageCount/txtStageCount"));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void BeatingTheBossLevelsUp()
	{
		// With nine stages cleared, the next defeat brings on the boss. She is girl 0 with 58 HP,
		// twice a normal girl's 29, and the stage button turns into Give up.
		Veteran(("key_stage_count", 9));
		Start();
		Tap(5);
		Assert.True(GirlManager.Instance.IsBoss);
		Girl boss = GirlManager.Instance.Current;
		Assert.Equal(0, boss.Index);
		Assert.Equal("58", Text(HP + "txtHP"));
		Assert.Equal("Give up", Text(HP + "btnStageCount/txtStageCount"));
		Assert.True(Active("Canvas/BossEffect/banner"));
		Assert.True(UIHP.Instance.barTimer.gameObject.activeSelf);
		Assert.True(SpyPanel.Instance.barBossTimer.gameObject.activeSelf);
		// Ten seconds into the 30-second limit the timer bar is 20/30 ≈ 0.67 (checked to one
		// decimal), the label reads 20.0 and the banner has gone.
		Wait(10);
		Assert.Equal(20f / 30f, UIHP.Instance.barTimer.value, 1);
		Assert.Equal("20.0", Text(HP + "txtTimer"));
		Assert.False(Active("Canvas/BossEffect/banner"));

		// Ten taps deal 60, enough for 58 HP. Level is stored from 0, so AppData.Level 1 shows as
		// 2 on the HUD, the spy panel and the level-up panel. The stage count restarts at 0, and
		// the next girl at this level has 45 HP.
		Tap(10);
		Assert.Equal(1, AppData.Level);
		Assert.Equal(0, AppData.StageCount);
		Assert.Equal(1, AppData.GetGirlClear(0));
		Assert.Equal("2", Text(HUD + "txtLevel"));
		Assert.Equal("2", Text("Canvas/SpyPanel/txtDate"));
		Assert.Equal("2", Text("Canvas/NextLevelPanel/txtLevel"));
		Assert.Equal("0/10", Text(HP + "btnStageCount/txtStageCount"));
		Assert.False(UIHP.Instance.barTimer.gameObject.activeSelf);
		Assert.Equal("45", Text(HP + "txtHP"));
		// Two seconds later the level-up panel has closed without changing the level again.
		Wait(2);
		Assert.False(NextLevelPanel.Instance.Visible);
		Assert.Equal(1, AppData.Level);
	}

	[Fact]
	public void BossTimeoutFailsAndTheButtonBringsHerBack()
	{
		// With ten stages already cleared, the game opens straight on the boss, whose timer starts
		// at 30.0.
		Veteran(("key_stage_count", 10));
		Start();
		Assert.Equal("30.0", Text(HP + "txtTimer"));
		// Just past 30 s she counts as failed. The message, the hand hint and tutorial flag 2
		// appear, the button offers Boss! again, and a normal 29 HP girl takes her place.
		Wait(30.1f);
		Assert.True(GirlManager.Instance.IsBossFailed);
		Assert.Equal("Time's up! Try the boss again when you are stronger.", Text(HUD + "UIMessage/txtMessage"));
		Assert.True(Active(HP + "hand"));
		Assert.True(AppData.GetTutorial(2));
		Assert.Equal("Boss!", Text(HP + "btnStageCount/txtStageCount"));
		Assert.False(UIHP.Instance.barTimer.gameObject.activeSelf);
		Assert.Equal("29", Text(HP + "txtHP"));

		// A date after the failure pays the normal reward and does not advance the stage.
		Tap(5);
		Assert.Equal(10, AppData.StageCount);
		Assert.Equal(0, AppData.Level);
		Assert.Equal(1, AppData.DateCount);
		Assert.Equal(0, AppData.GetGirlClear(0));

		// Clicking Boss! clears the failed state and the hand, and girl 0 returns at her full 58
		// HP with the button back to Give up.
		Click(HP + "btnStageCount");
		Assert.False(GirlManager.Instance.IsBossFailed);
		Assert.False(Active(HP + "hand"));
		Assert.Equal(0, GirlManager.Instance.Current.Index);
		Assert.Equal("58", Text(HP + "txtHP"));
		Assert.Equal("Give up", Text(HP + "btnStageCount/txtStageCount"));

		// Giving up by the button fails her too; the hand hint was a one-off.
		Click(HP + "btnStageCount");
		Assert.True(GirlManager.Instance.IsBossFailed);
		Assert.False(Active(HP + "hand"));
		Assert.Equal(10, AppData.StageCount);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void LevelHintsShowOnceOnTheFirstRun()
	{
		// Skill 0 at level 1000 makes a single tap enough to beat the boss, so Tap(1) climbs one
		// level, from stored 2 to 3. At that level hands/0 shows, tutorial flag 13 is set and
		// EventBikiniTime becomes 6000.
		Veteran(("key_stage_count", 10), ("key_level", 2), ("key_skill_level_00", 1000));
		Start();
		Tap(1);
		Assert.Equal(3, AppData.Level);
		Assert.True(Active(HUD + "hands/0"));
		Assert.True(AppData.GetTutorial(13));
		Assert.Equal(6000, AppData.EventBikiniTime);

		// Quit and Save restart the game at stored level 48 with flag 13 cleared. One tap reaches
		// 49, shown as 50, which brings hands/5 and flag 11 instead of hands/0.
		game.Quit();
		Save(("key_stage_count", 10), ("key_level", 48), ("key_tutorial_flag_13", false));
		Start();
		Tap(1);
		Assert.Equal(49, AppData.Level);
		Assert.Equal("50", Text(HUD + "txtLevel"));
		Assert.True(Active(HUD + "hands/5"));
		Assert.True(AppData.GetTutorial(11));
		Assert.False(Active(HUD + "hands/0"));

		// After a rebirth the hints stay away.
		game.Quit();
		Save(("key_stage_count", 10), ("key_level", 2), ("key_tutorial_flag_13", false), ("key_rebirth", 1));
		Start();
		Tap(1);
		Assert.Equal(3, AppData.Level);
		Assert.False(Active(HUD + "hands/0"));
		Assert.False(AppData.GetTutorial(13));
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		Veteran(("key_stage_count", 9), ("key_coin", 70));
		Start();
		// Seeding right after Start fixes the random draws for the rest of the run.
		Random.InitState(3);
		// Five taps kill the last normal girl (30 ≥ 29), ten beat the 58 HP boss and raise the
		// level, and eight give 48 ≥ 45 for the first girl of the new level. That makes three
		// dates and stage 1. The three-second wait lets those hearts collect themselves, so love
		// is above 0.
		Tap(5 + 10 + 8);
		Wait(3);
		int last = GirlManager.Instance.Current.Index;
		string hp = Screen(HP.TrimEnd('/'));
		double love = AppData.DatePoint;
		Assert.True(love > 0);
		Assert.Equal(3, AppData.DateCount);

		// The HP panel's whole screen text is compared after Restart, so her name, HP and the 1/10
		// stage counter must all come back unchanged along with the stored counts.
		Restart();
		Assert.Equal(1, AppData.Level);
		Assert.Equal(1, AppData.StageCount);
		Assert.Equal(love, AppData.DatePoint);
		Assert.Equal(70, AppData.Coin);
		Assert.Equal(3, AppData.DateCount);
		Assert.Equal(1, AppData.GetGirlClear(0));
		Assert.Equal(last, GirlManager.Instance.Current.Index);
		Assert.Equal(hp, Screen(HP.TrimEnd('/')));
		Assert.Contains("1/10", hp);
		Assert.Equal("2", Text(HUD + "txtLevel"));
		Assert.Equal(1f, UIHP.Instance.barHP.value);
	}
}
