// Time sync, the server notice, push gifts, ranking, share, exit, options, intro, heart and spy panels.
using System;
using System.IO;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test seeds a save, starts the game, drives it through clicks, key presses and waits, then
/// checks texts, saved values and what the game printed to the console.
/// </summary>
public class ServiceTests : GameTest
{
	const string HUD = "Canvas/GamePanel/";

	/// <summary>Starts with the time server and/or game server pointed at a closed port.</summary>
	void StartOffline(bool timeServer, bool gameServer)
	{
		// Any server that is turned off gets this loopback address on the port FreePort returns,
		// so its requests go nowhere and the game takes its no-server path.
		string closed = "http://127.0.0.1:" + FreePort() + "/";
		game = Game.Start(new Settings { TimeServer = timeServer ? Server : closed, GameServer = gameServer ? Server : closed, SaveFile = SaveFile });
	}

	/// <summary>What the device stand-ins print (URLs opened, shares, notifications, leaderboard) while act runs.</summary>
	static string Printed(Action act)
	{
		var writer = new StringWriter();
		TextWriter old = Console.Out;
		// Console.Out is swapped for the writer so that everything act prints is captured.
		Console.SetOut(writer);
		// The finally puts the old writer back even when act throws, so later output is not left
		// going into this buffer.
		try { act(); } finally { Console.SetOut(old); }
		return writer.ToString();
	}

	[Fact]
	public void TimeSyncsRunsItsHandlersAndTicks()
	{
		// A save with 500 seconds of play time, which the first-sync handlers must carry into
		// PlayTime70.
		Veteran(("key_play_time", 500));
		Start();
		Wait(0.5f);
		Assert.True(TimeManager.Instance.IsSynced);
		// The synced clock is kept for the checks below: skill 2's saved time must lie within two
		// seconds of synced minus its cooldown.
		long synced = TimeManager.CurrentTime;
		Assert.InRange(synced, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 5, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 5);
		// After the first sync: skill times, the 70-day play time and attendance.
		Assert.InRange(AppData.SkillTime[2], synced - 2 - (long)SkillManager.SkillCooltime[2], synced - (long)SkillManager.SkillCooltime[2]);
		Assert.True(AppData.PlayTime70 >= 500);
		Assert.True(Active("Canvas/AttendancePopup"));

		long played = AppData.CurrentPlayTime;
		// Three seconds of waiting move the game clock by exactly 3, for example 1000 to 1003, and
		// the last-played time follows it.
		Wait(3);
		Assert.Equal(synced + 3, TimeManager.CurrentTime);
		Assert.Equal(TimeManager.CurrentTime, UserDataManager.LastPlayedTime);

		// Resume syncs again: the every-sync handlers run, the first-sync ones do not (one play-time tick a second).
		int everySync = 0;
		// A handler added after the first sync counts only later syncs, so one pause and resume
		// must bring it to 1.
		TimeManager.Instance.AfterEverySync(t => everySync++);
		game.Pause();
		game.Resume();
		Wait(0.1f);
		Assert.Equal(1, everySync);
		long before = AppData.CurrentPlayTime;
		Wait(2);
		// Play time goes up one per second after the resume, so two seconds add exactly 2.
		Assert.Equal(before + 2, AppData.CurrentPlayTime);
	}

	[Fact]
	public void WithoutTheTimeServerTheGameRunsOnTheSavedClock()
	{
		// With the time server unreachable, the clock goes on from this saved time: after three
		// seconds it reads 3 or 4 above it, and the range allows one extra tick.
		Veteran(("key_last_played", 1700000000L));
		StartOffline(false, true);
		Wait(3);
		Assert.False(TimeManager.Instance.IsSynced);
		Assert.InRange(TimeManager.CurrentTime, 1700000003L, 1700000004L);
		// Without a sync, neither the attendance popup nor the bonus appears.
		Assert.False(Active("Canvas/AttendancePopup"));
		Assert.False(Active(HUD + "UIBonus"));
		// Taps still deal damage and raise no errors on the saved clock.
		Click(HUD + "btnTouch");
		Assert.True(GirlManager.Instance.Current.CurrentHP < GirlManager.Instance.Current.HP);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ServerNoticeOpensItsPopup()
	{
		Claimed();
		Start();
		Wait(0.5f);
		Assert.True(Active("Canvas/NoticePopup"));
		Assert.Equal("Welcome back! A new event starts soon.", ChatPanel.Instance.txtNotice.text);
		Assert.NotNull(NoticePopup.Instance.image.texture);
		// Printed catches the URL that the link button opens, and the popup is expected to be gone
		// half a second later.
		Assert.Contains("open URL: https://community.example/", Printed(() => Click("Canvas/NoticePopup/btnLink")));
		Wait(0.5f);
		Assert.False(Active("Canvas/NoticePopup"));
		Click("Canvas/GamePanel/btnChat");
		// The notice text stays in the chat panel after its popup closes.
		Assert.Contains("Canvas/ChatPanel/txtNotice: Welcome back!", Screen("Canvas/ChatPanel"));
	}

	[Fact]
	public void NoNoticeWhenTheServerGivesNone()
	{
		Claimed();
		// Only the game server is unreachable, so no notice arrives and the chat notice stays
		// empty.
		StartOffline(true, false);
		Wait(1);
		Assert.False(Active("Canvas/NoticePopup"));
		Assert.True(string.IsNullOrEmpty(ChatPanel.Instance.txtNotice.text));
	}

	[Fact]
	public void PushGiftGrantsTicketsAndCoins()
	{
		Claimed(("key_coin", 5));
		// The start argument carries the push payload as key=value pairs split by semicolons.
		Start("ticket=3;coin=50;msg=Hello");
		Wait(0.5f);
		Click(HUD + "btnGift");
		Assert.Equal("Hello", Text("Canvas/CommonPopup/txtMessage"));
		// Coins stay at 5 until OK is pressed, then become 5 + 50 = 55.
		Assert.Equal(5, AppData.Coin);
		Click("Canvas/CommonPopup/btnOK");
		Assert.Equal(55, AppData.Coin);
		Assert.Equal(3, AppData.Ticket);
		Assert.Equal("You got 50 coins and 3 tickets!", Text(HUD + "UIMessage/txtMessage"));
		Assert.False(Active(HUD + "btnGift"));
		// With push messages left on, the game subscribes to the noti topic; the next test turns
		// them off and expects no subscription.
		Assert.Contains("noti", FirebaseMessaging.Topics);
		// Pausing prints a local notification scheduled 22 hours ahead.
		Assert.Contains("notification in 22:00:00", Printed(() => game.Pause()));
	}

	[Fact]
	public void PushGiftRefusesMalformedNumbers()
	{
		Claimed(("key_coin", 5), ("key_push_message", false));
		// "three" and "1.5" are not whole numbers, so OK grants nothing, although the message
		// still shows.
		Start("ticket=three;coin=1.5;msg=Hi");
		Wait(0.5f);
		Assert.DoesNotContain("noti", FirebaseMessaging.Topics);
		Click(HUD + "btnGift");
		Click("Canvas/CommonPopup/btnOK");
		Assert.Equal(5, AppData.Coin);
		Assert.Equal(0, AppData.Ticket);

		// Numbers alone, none readable: no gift button at all.
		Start("ticket=x;coin=y");
		Wait(0.5f);
		Assert.False(Active(HUD + "btnGift"));
	}

	[Fact]
	public void RankingReportsAndShowsTheLeaderboard()
	{
		Claimed(("key_level", 41), ("key_rebirth", 2), ("key_playtime_70_high", 3600));
		Start();
		// Sign-in needs this wait before the ranking button can show the board.
		Wait(1.5f);
		Assert.True(Social.localUser.authenticated);
		string shown = Printed(() => Click(HUD + "btnRanking"));
		// The stored level 41 is reported as 42, one above the stored value, and the 3600 seconds
		// of play time as 3600000, a thousand times more.
		Assert.Contains("YOUR_LEADERBOARD_LEVEL_ID: 42", shown);
		Assert.Contains("YOUR_LEADERBOARD_REBIRTH_ID: 2", shown);
		Assert.Contains("YOUR_LEADERBOARD_PLAYTIME_ID: 3600000", shown);

		// Setting DateCount reports it at once, without opening the board.
		AppData.DateCount = 7;
		Assert.Contains(AppData.LEADERBOARD_DATE + ": 7", Social.Reported);
	}

	[Fact]
	public void ShareSendsTheScreenshotAndCounts()
	{
		Claimed();
		Start();
		Wait(1);
		// The camera button saves a screenshot and opens the share popup half a second later.
		Click(HUD + "btnCamera");
		Wait(0.5f);
		Assert.True(Active("Canvas/SharePopup"));
		Assert.True(File.Exists(SoldeFen.NativeShare.Instance.ScreenshotPath));
		// The share output lists its texts in brackets, followed by the image path.
		string shared = Printed(() => Click("Canvas/SharePopup/btnOK"));
		Assert.Contains("share: [", shared);
		Assert.Contains("| image " + SoldeFen.NativeShare.Instance.ScreenshotPath, shared);
		// One share is counted and lights the first quest's new mark.
		Assert.Equal(1, AppData.Share);
		Assert.True(GamePanel.Instance.imgQuestNew[0].activeSelf);
		Assert.Contains("open URL: https://community.example/", Printed(() => Click(HUD + "btnCommunity")));
	}

	[Fact]
	public void BackKeyAsksBeforeExit()
	{
		Claimed();
		Start();
		Wait(1);
		// game.Back acts as the back key; a press only opens the popup, and quitting needs OK.
		game.Back();
		Assert.True(Active("Canvas/ExitPopup"));
		Click("Canvas/ExitPopup/btnCancel");
		Wait(0.5f);
		Assert.False(Active("Canvas/ExitPopup"));
		Assert.False(game.Quitting);
		game.Back();
		Click("Canvas/ExitPopup/btnOK");
		Assert.True(game.Quitting);
	}

	[Fact]
	public void OptionsSwitchMusicAndPushAndMarkNew()
	{
		Claimed(("key_rebirth", 1), ("key_level", 7));
		Start();
		Wait(1);
		Click(HUD + "btnOption");
		Wait(0.5f);
		Assert.Equal("Music ON", Text("Canvas/OptionPanel/items/0/txtName"));
		Assert.Equal("Restore purchases", Text("Canvas/OptionPanel/items/4/txtName"));
		// Item 0 switches the music off and its label follows; a second click switches it back on.
		Click("Canvas/OptionPanel/items/0");
		Assert.False(GamePanel.Instance.bgm.isPlaying);
		Assert.False(AppData.Music);
		Assert.Equal("Music OFF", Text("Canvas/OptionPanel/items/0/txtName"));
		Click("Canvas/OptionPanel/items/0");
		Assert.True(GamePanel.Instance.bgm.isPlaying);
		// Item 1 turns push messages off and drops the noti subscription.
		Click("Canvas/OptionPanel/items/1");
		Assert.False(AppData.PushMessage);
		Assert.DoesNotContain("noti", FirebaseMessaging.Topics);
		Assert.Equal("Push messages OFF", Text("Canvas/OptionPanel/items/1/txtName"));
		Click("Canvas/OptionPanel/btnClose");
		Wait(0.5f);

		// Reaching level 10 after a rebirth marks option 0 new; opening the panel clears the HUD mark.
		AppData.Level = 9;
		// Stored level 9 shows as level 10 (stored plus one, as in the ranking test), so with a
		// rebirth on record both the HUD mark and item 0's mark light at once.
		Assert.True(GamePanel.Instance.imgOptionNew.activeSelf);
		Assert.True(OptionPanel.Instance.items[0].imgNew.activeSelf);
		Click(HUD + "btnOption");
		Assert.False(GamePanel.Instance.imgOptionNew.activeSelf);
	}

	[Fact]
	public void IntroPlaysOnlyAtTheFirstStart()
	{
		// With no save this is a first start, so the intro opens with only its first talk.
		Start();
		Wait(0.2f);
		Assert.True(Active("Canvas/IntroPanel"));
		Assert.True(Active("Canvas/IntroPanel/talks/0"));
		Assert.False(Active("Canvas/IntroPanel/talks/1"));
		// Twenty seconds are enough for every talk; the intro's tutorial flag is then set, and it
		// keeps the intro off on the restart below.
		Wait(20);
		Assert.Equal(GoogleDocsLocalization.Instance.Get("intro_talk_03"), Text("Canvas/IntroPanel/talks/3/txtTalk"));
		Assert.False(Active("Canvas/IntroPanel"));
		Assert.True(AppData.GetTutorial(AppData.TUTORIAL_INTRO));

		Restart();
		Wait(0.5f);
		Assert.False(Active("Canvas/IntroPanel"));
	}

	[Fact]
	public void HeartMeterFillsToItsCapAndCollects()
	{
		Claimed(("key_date_point", 0));
		Start();
		Wait(0.5f);
		// The last collection is set 40 seconds back; after opening the panel and one more second
		// the meter reads 41 of 100, one heart a second.
		UserDataManager.SetLong("key_heart_last_collect", TimeManager.CurrentTime - 40);
		Click(HUD + "btnHeart");
		Wait(1);
		Assert.Equal("41/\n100", Text("Canvas/HeartPanel/txtHeart"));
		Click("Canvas/HeartPanel/btnCollect");
		// Collecting adds the 41 to zero date points and restarts the meter from now, so three
		// seconds later it reads 3.
		Assert.Equal(41, AppData.DatePoint);
		Assert.Equal("0/\n100", Text("Canvas/HeartPanel/txtHeart"));
		Wait(3);
		Assert.Equal("3/\n100", Text("Canvas/HeartPanel/txtHeart"));

		// The meter stops at 100 however long it was.
		UserDataManager.SetLong("key_heart_last_collect", TimeManager.CurrentTime - 100000);
		// A gap of 100000 seconds would give 100000 hearts, but the meter stops at 100, and
		// collecting adds 100: 41 + 100 = 141.
		Wait(1);
		Assert.Equal("100/\n100", Text("Canvas/HeartPanel/txtHeart"));
		Click("Canvas/HeartPanel/btnCollect");
		Assert.Equal(141, AppData.DatePoint);
	}

	[Fact]
	public void SpyPanelShowsLovePointsDatesAndStage()
	{
		Claimed(("key_level", 6), ("key_date_point", 1234));
		Start();
		Wait(0.5f);
		Click(HUD + "btnSpy");
		Wait(0.5f);
		// 1234 love points show as 1.23K, and the stored level 6 shows as date 7.
		Assert.Equal("1.23K", Text("Canvas/SpyPanel/txtLP"));
		Assert.Equal("7", Text("Canvas/SpyPanel/txtDate"));
		Assert.Equal("0/10", Text("Canvas/SpyPanel/txtCount"));
		// The watch text must be two two-digit groups split by a colon.
		Assert.Matches(@"^\d\d:\d\d$", Text("Canvas/SpyPanel/txtWatch"));
	}
}
