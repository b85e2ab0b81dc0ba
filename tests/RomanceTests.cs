// Romance (ProposalPanel), the trip (TripPanel) and the album.
using System.Linq;
using SoldeFen;
using UnityEngine;
using Xunit;

public class RomanceTests : GameTest
{
	const string Romance = "Canvas/ProposalPanel";
	const string Trip = "Canvas/TripPanel";
	const string Message = "Canvas/GamePanel/UIMessage/txtMessage";

	string Cell(int i) { return Trip + "/cellPanel/cellGroup/" + i; }

	void OpenTrip()
	{
		Click("Canvas/GamePanel/btnMenu/2");
		Go();
	}

	/// <summary>Go with a seeded draw (the grid and the reward are drawn as the trip opens).</summary>
	void Go()
	{
		UnityEngine.Random.InitState(7);
		Click(Romance + "/btnGo");
		Wait(1.5f);
		Assert.True(Active(Trip));
	}

	/// <summary>Clicks closed cells from the first on until the trip is cleared or fails; true when cleared.</summary>
	bool Play()
	{
		for (int i = 0; i < 25; i++)
		{
			if (Active(Trip + "/btnFailed"))
				return false;
			if (Player.Find(Cell(i)).GetComponent<UnityEngine.UI.Button>().interactable)
				Click(Cell(i));
			if (Active(Trip + "/btnGift"))
				return true;
		}
		return Active(Trip + "/btnGift");
	}

	[Fact]
	public void BeatABossChooseHerAndGoOnATripForATicket()
	{
		Veteran(("key_level", 4), ("key_stage_count", 9), ("key_skill_level_00", 40), ("key_ticket", 1), ("key_auto_touch_time", -1));
		Start();
		for (int i = 0; i < 200 && AppData.Level < 5; i++)
			Click("Canvas/GamePanel/btnTouch");
		int girl = Enumerable.Range(0, 18).Single(g => AppData.GetGirlClear(g) == 1);

		Click("Canvas/GamePanel/btnMenu/2");
		Click(Romance + "/content/" + girl);
		Assert.Equal(girl, UserDataManager.SelectedGirl);
		Assert.Equal(Loc(string.Format("girl_{0:00}", girl)), Text(Romance + "/txtName"));
		Assert.Equal("X", Text(Romance + "/txtBikini"));
		Assert.Equal("1", Text(Romance + "/txtTicket"));
		Assert.True(AppData.GetGirlMeet(girl) >= 1);
		Assert.Equal(AppData.GetGirlMeet(girl).ToString(), Text(Romance + "/panelInfo/4/txtContent"));
		Assert.Equal("0", Text(Romance + "/panelInfo/5/txtContent"));

		Click(Romance + "/btnGo");
		Assert.Equal(0, AppData.Ticket);
		Assert.Equal("0", Text(Romance + "/txtTicket"));
		Assert.Equal(1, AppData.GetGirlTrip(girl));
		Wait(1.5f);
		Assert.True(Active(Trip));
		Assert.Equal("10", Text(Trip + "/txtCount"));
		Assert.Equal("0/4", Text(Trip + "/items/0/txtCount"));
		Assert.Equal("0/3", Text(Trip + "/items/1/txtCount"));
		Assert.True(GirlManager.Instance.GetGirl(girl).gameObject.activeSelf);
	}

	[Fact]
	public void TripFailsBuysTriesBothWaysAndEndsWithTheReward()
	{
		Veteran(("key_level", 5), ("key_girl_clear_000", 1), ("key_ticket", 1), ("key_coin", 80), ("key_auto_touch_time", -1));
		Start();
		OpenTrip();
		// Not cleared twice: the bikini button asks the billing stand-in, which declines.
		Click(Trip + "/btnBikini");
		Wait(0.2f);
		Assert.Equal(1, AppData.GetGirlClear(0));
		Assert.False(Play());
		Assert.Equal("0", Text(Trip + "/txtCount"));

		// The grid has slid away: its cells cannot be touched and the tries stay at 0.
		Wait(0.5f);
		Assert.False(game.Click(Cell(24)));
		Assert.Equal("0", Text(Trip + "/txtCount"));

		// 50 coins for 50 tries.
		Click(Trip + "/btnFailed/btnCoin");
		Assert.Equal(30, AppData.Coin);
		Assert.Equal("50", Text(Trip + "/txtCount"));
		Assert.False(Active(Trip + "/btnFailed"));
		Wait(0.5f);
		Assert.True(Play());
		Assert.Equal("4/4", Text(Trip + "/items/0/txtCount"));
		Assert.Equal("3/3", Text(Trip + "/items/1/txtCount"));

		// The boxes shuffle, then the pick reveals the drawn reward; the reward button adds it and goes home.
		Wait(5f);
		Click(Trip + "/btnGift/imgGiftBox/1");
		Wait(1.5f);
		Assert.True(Active(Trip + "/reward/btnReward"));
		string shown = Text(Trip + "/reward/txtGift");
		Assert.StartsWith("LOVE POINT", shown);
		Click(Trip + "/reward/btnReward");
		Assert.Equal(shown.Split('\n')[1], AppData.DatePoint.ToMetricPrefixString());
		Wait(1.5f);
		Assert.False(Active(Trip));
		Assert.True(GamePanel.Instance.Visible);

		// Second trip (girl 0 has no ticket left but her boss is beaten: clear 1 needs one) - the video way.
		AppData.Ticket = 1;
		OpenTrip();
		Assert.False(Play());
		Wait(0.5f);
		Click(Trip + "/btnFailed/btnAds");
		Assert.True(Active("Canvas/CommonPopup/btnCancel"));
		Click("Canvas/CommonPopup/btnOK");
		Wait(0.2f);
		Assert.Equal("50", Text(Trip + "/txtCount"));
		Wait(0.5f);
		int closed = Enumerable.Range(0, 25).First(i => Player.Find(Cell(i)).GetComponent<UnityEngine.UI.Button>().interactable);
		Click(Cell(closed));
		Assert.Equal("49", Text(Trip + "/txtCount"));
	}

	[Fact]
	public void GoRefusalsFreeTripAndBikini()
	{
		// Below level 5 the romance menu is refused.
		Veteran(("key_level", 3), ("key_girl_clear_001", 1), ("key_girl_clear_002", 2), ("key_ticket", 0), ("key_coin", 20), ("key_auto_touch_time", -1));
		Start();
		Click("Canvas/GamePanel/btnMenu/2");
		Assert.False(Active(Romance));
		Assert.Equal(string.Format(Loc("romance_level_not_reach"), 5), Text(Message));
		game.Quit();
		Save(("key_level", 4));
		Start();

		Click("Canvas/GamePanel/btnMenu/2");
		Assert.True(Active(Romance));
		Click(Romance + "/content/20");
		Assert.Equal("???", Text(Romance + "/txtName"));
		// Boss not beaten.
		Click(Romance + "/content/0");
		Click(Romance + "/btnGo");
		Assert.Equal(Loc("clear_boss"), Text(Message));
		// Beaten (clear 1) but no ticket.
		Click(Romance + "/content/1");
		Click(Romance + "/btnGo");
		Assert.Equal(Loc("not_enough_ticket"), Text(Message));
		Assert.False(Active(Trip));
		Assert.Equal(0, AppData.GetGirlTrip(1));
		Assert.Equal(0, AppData.Ticket);

		// Clear 2: bikini O, no ticket shown, free trip; her bikini button toggles her outfit.
		Click(Romance + "/content/2");
		Assert.Equal("O", Text(Romance + "/txtBikini"));
		Assert.False(Active(Romance + "/objTicket"));
		Go();
		Assert.Equal(0, AppData.Ticket);
		Assert.Equal("Coin +" + TripPanel.REWARD_COIN, Text(Trip + "/imgGift/2/txtGift"));
		Assert.Equal("ON", Text(Trip + "/btnBikini/txtBikini"));
		Click(Trip + "/btnBikini");
		Assert.Equal("OFF", Text(Trip + "/btnBikini/txtBikini"));
		Click(Trip + "/btnBikini");
		Assert.Equal("ON", Text(Trip + "/btnBikini/txtBikini"));

		// Short of coins after a failure: refused, still failed.
		Assert.False(Play());
		Wait(0.5f);
		Click(Trip + "/btnFailed/btnCoin");
		Assert.Equal(Loc("not_enough_coin"), Text(Message));
		Assert.Equal(20, AppData.Coin);
		Assert.Equal("0", Text(Trip + "/txtCount"));
		Assert.True(Active(Trip + "/btnFailed"));
	}

	[Fact]
	public void AlbumShowsTheChosenBeatenGirlsPhotos()
	{
		Veteran(("key_girl_clear_003", 2), ("key_girl_clear_005", 1), ("key_auto_touch_time", -1));
		Start();
		Click("Canvas/GamePanel/btnAlbum");
		Assert.True(Active("Canvas/AlbumPopup"));
		// Girl 0 (selected first) is not beaten: refused.
		Click("Canvas/AlbumPopup/btnGo");
		Assert.Equal(Loc("clear_boss"), Text(Message));
		Assert.False(Active("Canvas/AlbumPanel"));

		Click("Canvas/AlbumPopup/content/5");
		Assert.Equal(5, UserDataManager.SelectedGirl);
		Click("Canvas/AlbumPopup/btnGo");
		Wait(0.5f);
		Assert.False(Active("Canvas/AlbumPopup"));
		Assert.Equal(Loc("girl_05"), Text("Canvas/AlbumPanel/txtName"));
		Assert.True(Active("Canvas/AlbumPanel/photos/0"));
		Assert.False(Active("Canvas/AlbumPanel/photos/1"));
		Click("Canvas/AlbumPanel/btnClose");
		Wait(0.5f);

		// Cleared twice: her bikini photo too.
		Click("Canvas/GamePanel/btnAlbum");
		Click("Canvas/AlbumPopup/content/3");
		Click("Canvas/AlbumPopup/btnGo");
		Wait(0.5f);
		Assert.Equal(Loc("girl_03"), Text("Canvas/AlbumPanel/txtName"));
		Assert.True(Active("Canvas/AlbumPanel/photos/1"));
		Assert.Equal(Loc("girl_03"), Text("Canvas/AlbumPanel/photos/1/txtName"));
	}
}
