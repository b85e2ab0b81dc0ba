// Skills: the skill panel and its first-start tutorial, the skill buttons, notes and auto touch.
using UnityEngine;
using Xunit;

/// <summary>
/// Tests seed skill levels and date points, then drive the skill panel, the skill buttons, notes
/// and auto touch.
/// </summary>
public class SkillTests : GameTest
{
	const string HUD = "Canvas/GamePanel/";
	const string ROW = "Canvas/SkillPanel/content/";

	void Restart(params (string key, object value)[] values)
	{
		// Quit comes first so that the new save values are written while no game runs and the
		// fresh start reads them.
		game.Quit();
		Veteran(values);
		Start();
	}

	/// <summary>Waits until the note button has slid in (30-60 s after the last one).</summary>
	void WaitForNote()
	{
		// The first 1.1 s lets a note that is still moving go by; the loop then polls once a
		// second, up to 62 times, which is more than the 60 s limit; the last 1.1 s lets the
		// slide-in finish before any click.
		Wait(1.1f);
		for (int i = 0; i < 62 && !Active(HUD + "btnNote"); i++)
			Wait(1);
		Assert.True(Active(HUD + "btnNote"));
		Wait(1.1f);
	}

	[Fact]
	public void FirstStartLeadsToTheFirstSkillUpgrade()
	{
		// Save rather than Veteran, so this is a first start with the tutorial still to come.
		Save(("key_date_point", 4));
		Start();
		Assert.False(Active(HUD + "btnMenu/0"));
		Tap(5);
		Wait(2.6f);
		Assert.Equal(5, AppData.DatePoint);
		Assert.True(Active(HUD + "btnMenu/0"));
		Assert.False(Active(HUD + "btnMenu/1"));
		Assert.True(Active(HUD + "hands/0"));
		// The tutorial step goes to 1 here and to 2 after the first upgrade.
		Assert.Equal(1, UserDataManager.GetInt("key_tutorial"));

		Click(HUD + "btnMenu/0");
		Assert.True(SkillPanel.Instance.Visible);
		Assert.False(Active(HUD + "hands/0"));
		Assert.True(Active(ROW + "0/btnUpgrade/0/hand"));
		Assert.False(Active(ROW + "1"));
		Assert.Equal("Touch", Text(ROW + "0/txtName"));
		Assert.Equal("Each tap gives 6 love damage.", Text(ROW + "0/txtDesc"));
		// Row 0's price of 5 equals all the points, so the upgrade leaves 0.
		Assert.Equal("5", Text(ROW + "0/btnUpgrade/0/txtPrice"));

		Click(ROW + "0/btnUpgrade/0");
		Assert.Equal(2, AppData.SkillLevel[0]);
		Assert.Equal(0, AppData.DatePoint);
		Assert.Equal("Lv.2", Text(ROW + "0/txtLevel"));
		// Level 2 of Touch raises the tap from 6 to 7.
		Assert.Equal("TAP : 7", Text(HUD + "txtTap"));
		Assert.Equal(2, UserDataManager.GetInt("key_tutorial"));
		Assert.False(Active(ROW + "0/btnUpgrade/0/hand"));
		Assert.True(Active(ROW + "1"));
		for (int i = 0; i < 5; i++)
			Assert.True(Active(HUD + "btnMenu/" + i));
		// game.Click returns false when the button cannot be pressed; here no points are left.
		Assert.False(game.Click(ROW + "0/btnUpgrade/0"));

		Click("Canvas/SkillPanel/btnClose");
		// Closing the panel shows the message and sets tutorial flag 6.
		Assert.Equal("Nice! Keep upgrading to make every tap count.", Text(HUD + "UIMessage/txtMessage"));
		Assert.True(AppData.GetTutorial(6));
	}

	[Fact]
	public void RowsOpenAtTouchLevelsAfterTheRowBefore()
	{
		// Touch level 9 and 3000 points, while row 1 needs Touch level 10.
		Veteran(("key_skill_level_00", 9), ("key_date_point", 3000));
		Start();
		Assert.False(Active(HUD + "btnSkill/0"));
		Click(HUD + "btnMenu/0");
		Assert.Equal("Needs Touch Lv.10", Text(ROW + "1/txtEffect"));
		Assert.False(game.Click(ROW + "1/btnUpgrade/0"));
		Assert.False(Active(ROW + "2"));
		Assert.False(Active(ROW + "1/imgNew"));

		Click(ROW + "0/btnUpgrade/0");
		Assert.Equal(10, AppData.SkillLevel[0]);
		// The upgrade from 9 to 10 costs 23: 3000 − 23 = 2977.
		Assert.Equal(2977, AppData.DatePoint);
		Assert.Equal("Unlock", Text(ROW + "1/txtEffect"));
		// Unlocking row 1 costs 2780, shown as 2.78K, which leaves 2977 − 2780 = 197.
		Assert.Equal("2.78K", Text(ROW + "1/btnUpgrade/0/txtPrice"));
		Assert.True(Active(ROW + "1/imgNew"));
		Assert.True(Active(HUD + "btnMenu/0/imgNew"));

		Click(ROW + "1/btnUpgrade/0");
		Assert.Equal(1, AppData.SkillLevel[1]);
		Assert.Equal(197, AppData.DatePoint);
		Assert.Equal("Lv.1", Text(ROW + "1/txtLevel"));
		Assert.False(Active(ROW + "1/imgNew"));
		Assert.False(Active(HUD + "btnMenu/0/imgNew"));
		// Row 1 at level 1 cannot be upgraded now, but skill button 0 and hand 4 appear, and row 2
		// shows its own level-25 gate.
		Assert.False(game.Click(ROW + "1/btnUpgrade/0"));
		Assert.True(Active(HUD + "btnSkill/0"));
		Assert.True(Active(HUD + "hands/4"));
		Assert.True(Active(ROW + "2"));
		Assert.Equal("Needs Touch Lv.25", Text(ROW + "2/txtEffect"));
		Assert.False(game.Click(ROW + "2/btnUpgrade/0"));
		Assert.False(Active(ROW + "3"));
	}

	[Fact]
	public void LongPressBuysTenOrHundredAndTheLastRowOffersRebirth()
	{
		Veteran(("key_skill_level_00", 10), ("key_date_point", 1000));
		Start();
		Click(HUD + "btnMenu/0");
		Assert.False(Active(ROW + "0/btnUpgrade/1"));
		// A 0.6 s press buys nothing (the level stays 10) but reveals the ×10 button at 525 and
		// the ×100 button at 868K.
		Assert.True(game.Down(ROW + "0/btnUpgrade/0"));
		Wait(0.6f);
		Assert.True(game.Up(ROW + "0/btnUpgrade/0"));
		Assert.Equal(10, AppData.SkillLevel[0]);
		Assert.Equal("525", Text(ROW + "0/btnUpgrade/1/txtPrice"));
		Assert.Equal("868K", Text(ROW + "0/btnUpgrade/2/txtPrice"));
		Assert.False(game.Click(ROW + "0/btnUpgrade/2"));

		Click(ROW + "0/btnUpgrade/1");
		// ×10 costs 525, so 1000 − 525 = 475 at level 20; 2.1 s later the extra buttons are hidden
		// again.
		Assert.Equal(20, AppData.SkillLevel[0]);
		Assert.Equal(475, AppData.DatePoint);
		Wait(2.1f);
		Assert.False(Active(ROW + "0/btnUpgrade/1"));
		Assert.False(Active(ROW + "0/btnUpgrade/2"));

		// A plain tap after the long press buys one level again.
		Click(ROW + "0/btnUpgrade/0");
		// One level at 20 costs 96, leaving 379.
		Assert.Equal(21, AppData.SkillLevel[0]);
		Assert.Equal(475 - 96, AppData.DatePoint);

		// With row 0 at 150 and rows 1 to 5 at level 1, row 6 becomes Rebirth; it opens its popup
		// and spends no level.
		Restart(("key_skill_level_00", 150), ("key_skill_level_01", 1), ("key_skill_level_02", 1), ("key_skill_level_03", 1),
			("key_skill_level_04", 1), ("key_skill_level_05", 1));
		Click(HUD + "btnMenu/0");
		Assert.Equal("Rebirth", Text(ROW + "6/txtName"));
		Click(ROW + "6/btnUpgrade/0");
		Assert.True(RebirthPopup.Instance.Visible);
		Assert.Equal(150, AppData.SkillLevel[0]);
	}

	[Fact]
	public void SkillButtonsRunForTheirDurationThenCoolDown()
	{
		Veteran(("key_level", 10), ("key_skill_level_01", 1), ("key_skill_level_02", 1), ("key_skill_level_03", 1), ("key_skill_level_04", 1));
		Start();
		// Skill 4 stays hidden even at level 1.
		Assert.False(Active(HUD + "btnSkill/4"));
		Girl girl = GirlManager.Instance.Current;
		double hp = girl.HP;

		// Button 0 drops the heart: AttackPoint x Damage(1) once it lands.
		Click(HUD + "btnSkill/0");
		// The heart has not landed yet, so HP is unchanged; 1.5 s later it deals 6 × 140 = 840.
		Assert.Equal(hp, girl.CurrentHP);
		Wait(1.5f);
		Assert.Equal(hp - 6 * 140, girl.CurrentHP, 3);
		Assert.Equal(1, AppData.GetSkillCount(0));
		// The cooldown text reads 0:58 1.5 s after the press, and a second press during the
		// cooldown deals nothing and counts nothing.
		Assert.Equal("0:58", Text(HUD + "btnSkill/0/txtCooltime"));
		Click(HUD + "btnSkill/0");
		Wait(1.5f);
		Assert.Equal(hp - 6 * 140, girl.CurrentHP, 3);
		Assert.Equal(1, AppData.GetSkillCount(0));

		Click(HUD + "btnSkill/1");
		Click(HUD + "btnSkill/2");
		Click(HUD + "btnSkill/3");
		// Skills 1 to 3 run together: the gift particles emit, and skill 2 raises the tap from 6
		// to 7.
		Assert.All(EffectManager.Instance.particleSkillGift, p => Assert.True(p.emit));
		Assert.True(SkillManager.Instance.IsActivated(2));
		Assert.Equal("TAP : 7", Text(HUD + "txtTap"));
		Tap(1);
		Assert.Equal(hp - 6 * 140 - 7, girl.CurrentHP, 3);
		Wait(0.5f);
		Assert.Equal("0:29", Text(HUD + "btnSkill/3/txtCooltime"));
		// Ready again by a reset while it still runs: a press uses nothing and keeps it ready.
		SkillManager.btnSkill[2].ResetCooltime();
		Wait(0.1f);
		// Pressed after the reset while skill 2 still runs, it is not counted again (the count
		// below stays 1), and its text stays empty.
		Click(HUD + "btnSkill/2");

		// Another 29.6 s ends all three skills; the particles stop, skill 3 shows its 9:29
		// cooldown and the tap is 6 again.
		Wait(29.6f);
		for (int i = 1; i < 4; i++)
		{
			Assert.False(SkillManager.Instance.IsActivated(i));
			Assert.Equal(1, AppData.GetSkillCount(i));
		}
		Assert.All(EffectManager.Instance.particleSkillGift, p => Assert.False(p.emit));
		Assert.Equal("9:29", Text(HUD + "btnSkill/3/txtCooltime"));
		Assert.Equal("", Text(HUD + "btnSkill/2/txtCooltime"));
		Assert.Equal("TAP : 6", Text(HUD + "txtTap"));
		Tap(1);
		// The later tap deals 6, for a total of 840 + 7 + 6.
		Assert.Equal(hp - 6 * 140 - 7 - 6, girl.CurrentHP, 3);
		// Skill 3 pressed during its cooldown stays off and is not counted.
		Click(HUD + "btnSkill/3");
		Assert.False(SkillManager.Instance.IsActivated(3));
		Assert.Equal(1, AppData.GetSkillCount(3));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void NotesFireSkillsOrOfferAVideo()
	{
		Veteran(("key_level", 5));
		Start();
		// At level 5 no note comes within 61 s; level 6 is needed.
		Wait(61);
		Assert.False(Active(HUD + "btnNote"));

		Restart(("key_level", 6));
		// Random is seeded so that note delays and picks repeat from run to run.
		Random.InitState(6);
		// Left alone, the note slides out after 10 s.
		WaitForNote();
		// 11.1 s is more than the note's 10 s on screen, and an unclicked note is not counted.
		Wait(11.1f);
		Assert.False(Active(HUD + "btnNote"));
		Assert.Equal(0, AppData.NoteCount);

		// The first note always fires skill 1 for 15 s.
		WaitForNote();
		Click(HUD + "btnNote");
		Assert.Equal(1, AppData.NoteCount);
		Assert.True(SkillManager.Instance.IsActivated(1));
		Assert.Equal("A love note! Tap it to use a skill.", Text(HUD + "UIMessage/txtMessage"));
		Wait(1.1f);
		Assert.False(Active(HUD + "btnNote"));
		Wait(14);
		Assert.False(SkillManager.Instance.IsActivated(1));

		// The spy panel's note button does the same; the notes go round 1, 2, 3, 4, 0.
		WaitForNote();
		Click(HUD + "btnSpy");
		// The spy panel's note closes the panel and fires skill 2, the next in the round.
		Click("Canvas/SpyPanel/imgNote");
		Assert.False(SpyPanel.Instance.Visible);
		Assert.True(SkillManager.Instance.IsActivated(2));
		WaitForNote();
		Click(HUD + "btnNote");
		Assert.True(SkillManager.Instance.IsActivated(3));

		WaitForNote();
		Click(HUD + "btnNote");
		// Note 4 does not fire straight away; its popup's OK starts skill 4.
		Assert.False(SkillManager.Instance.IsActivated(4));
		Assert.Equal("Watch a short video for a perfect kiss! Power 10.", Text("Canvas/NotePopup/txtMessage"));
		Click("Canvas/NotePopup/btnOK");
		Wait(0.1f);
		Assert.True(SkillManager.Instance.IsActivated(4));

		WaitForNote();
		Click(HUD + "btnNote");
		Assert.Equal(5, AppData.NoteCount);
		Assert.Equal("Watch a short video to get 498 love points!", Text("Canvas/NotePopup/txtMessage"));
		double before = AppData.DatePoint;
		// Note 0's OK adds 1% of the girl's Bonus to the date points within three seconds.
		Click("Canvas/NotePopup/btnOK");
		Wait(3);
		Assert.Equal(before + DataManager.Girl.Bonus * 0.01, AppData.DatePoint, 3);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void AutoTouchTapsWhileTimeLastsThenOffersAVideo()
	{
		// Two seconds of auto touch are saved.
		Veteran(("key_auto_touch_time", 2));
		Start();
		Click(HUD + "btnAuto");
		// With time left, the button starts auto touch without its popup.
		Assert.False(AutoTouchPopup.Instance.Visible);
		Wait(1);
		// Auto touch makes one date a second: 1, then 2; the time then becomes −1 and no more
		// dates come.
		Assert.Equal(1, AppData.DateCount);
		Assert.NotEqual("", Text(HUD + "btnAuto/txtAutoTime"));
		Wait(1.5f);
		Assert.Equal(-1, AppData.AutoTouchTime);
		Assert.Equal(2, AppData.DateCount);
		Assert.Equal("", Text(HUD + "btnAuto/txtAutoTime"));
		Wait(1);
		Assert.Equal(2, AppData.DateCount);

		Click(HUD + "btnAuto");
		Assert.True(AutoTouchPopup.Instance.Visible);
		Click("Canvas/AutoTouchPopup/btnOK");
		Wait(0.1f);
		// Once the time is spent the popup opens, and OK adds 600 s; 599 allows for one tick.
		Assert.InRange(AppData.AutoTouchTime, 599, 600);
		Assert.Equal("Auto touch +10 minutes!", Text(HUD + "UIMessage/txtMessage"));
	}
}
