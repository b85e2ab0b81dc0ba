// The canvas of the game scene: HUD, panels, popups, list-cell prefabs and their button wiring.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scene
{
	/// <summary>
	/// Prototypes built by Cells and kept so Panels and Popups can assign them as the prefab of
	/// their lists.
	/// </summary>
	static UISkillListItem skillCell;
	static UIGiftListItem giftCell;
	static UIGirlThumbListItem girlCell;
	static UIQuestListItem questCell;
	static UISpecListItem specCell;
	static UIAlbumItem albumCell;
	/// <summary>
	/// Filled by Panels and Popups and read by HudButtons; they stay null until those steps have
	/// run.
	/// </summary>
	static QuestPanel questPanel;
	static OptionPanel optionPanel;
	static HeartPanel heartPanel;
	static SpyPanel spyPanel;
	static ChatPanel chatPanel;
	static AlbumPopup albumPopup;
	static RealPopup realPopup;

	/// <summary>A registered prefab "Prefabs/UI/<T>" carrying T (fields filled by the caller).</summary>
	static T Proto<T>() where T : Component
	{
		// The object is registered as "Prefabs/UI/" plus the type name, for example
		// "Prefabs/UI/UIQuestListItem", before T is added to it.
		GameObject go = Obj(typeof(T).Name);
		Prefab("Prefabs/UI/" + typeof(T).Name, go);
		return go.AddComponent<T>();
	}

	static void Reg<T>(System.Action<T> wire) where T : Component
	{
		// Stores a factory keyed by T that creates an object with T under the given name and
		// parent and runs wire on it; registering the same T again replaces the earlier factory.
		Builders[typeof(T)] = (name, parent) =>
		{
			T c = Obj(name, parent).AddComponent<T>();
			wire(c);
			return c;
		};
	}

	/// <summary>Buy/upgrade row buttons: [0] first (long press = pointer down/up), [1] x10, [2] x100 (shown on long press).</summary>
	static void Upgrades(Button[] buttons, Text[] prices, Component row, string first)
	{
		// Only the first button calls the named method without an argument; the other two both
		// call Upgrade, with 10 and 100.
		Wire(buttons[0], row, first);
		Wire(buttons[1], row, "Upgrade", 10);
		Wire(buttons[2], row, "Upgrade", 100);
		// Pointer down and up on the first button go to the row's OnPointDown and OnPointUp.
		Pointer(buttons[0].gameObject, row, "OnPointDown", "OnPointUp");
		for (int i = 0; i < 3; i++)
		{
			// Each price text moves under its own button and takes the name txtPrice, so it hides
			// and shows with that button.
			prices[i].transform.SetParent(buttons[i].transform, false);
			prices[i].name = "txtPrice";
		}
		// The x10 and x100 buttons start hidden.
		buttons[1].gameObject.SetActive(false);
		buttons[2].gameObject.SetActive(false);
	}

	static void Cells()
	{
		// The 3 after txtPrice and btnUpgrade matches the three indexes Upgrades uses; skill rows
		// buy through Upgrade, gift rows through Buy.
		skillCell = Fill(Proto<UISkillListItem>(), "txtPrice", 3, "btnUpgrade", 3, "particles", 1);
		Upgrades(skillCell.btnUpgrade, skillCell.txtPrice, skillCell, "Upgrade");

		giftCell = Fill(Proto<UIGiftListItem>(), "txtPrice", 3, "btnUpgrade", 3, "particles", 1);
		Upgrades(giftCell.btnUpgrade, giftCell.txtPrice, giftCell, "Buy");

		girlCell = Proto<UIGirlThumbListItem>();
		// The cell's toggle sits on the cell's own object, created with no group and calling
		// OnValueChanged.
		girlCell.toggle = MakeToggle(girlCell.gameObject, null, girlCell, "OnValueChanged");
		Fill(girlCell);

		questCell = Proto<UIQuestListItem>();
		// tmStars is the parent of the first of five star images made under the name tmStars.
		questCell.tmStars = Arr<Image>("tmStars", questCell.transform, 5)[0].transform.parent;
		Fill(questCell);
		Wire(questCell.btnUpgrade, questCell, "Reward");
		// The reward text moves under the reward button so it shows only with it.
		questCell.txtUpgrade.transform.SetParent(questCell.btnUpgrade.transform, false);
		Wire(questCell.btnGo, questCell, "OnBtnGo");

		specCell = Fill(Proto<UISpecListItem>());
		Wire(specCell, specCell, "OnClick");

		albumCell = Proto<UIAlbumItem>();
		albumCell.toggle = MakeToggle(albumCell.gameObject, null, albumCell, "OnValueChanged");
		Fill(albumCell);

		// Each factory wires its type the same way every time; trip and attendance cells are wired
		// before Fill, and their imgItem or imgClear exists only after Fill, which is why those
		// are hidden last.
		Reg<UIMenuButton>(c => { Fill(c); Wire(c, c, "OnClick"); });
		Reg<UISkillButton>(c => { Fill(c, "imgSkill", 1); Wire(c, c, "OnBtnSkill"); });
		Reg<UIShopListItem>(c => { Fill(c); Wire(c.btnBuy, c, "Buy"); });
		Reg<UIRealItem>(c => { Fill(c); Wire(c, c, "OnClick"); });
		Reg<UIOptionListItem>(c => { Fill(c); Wire(c, c, "Click"); });
		// Polaroid toggles get neither a group nor a handler.
		Reg<UIPolaroidItem>(c => { MakeToggle(c.gameObject, null, null, null); Fill(c, "imgStars", 5); });
		Reg<UITripCell>(c =>
		{
			c.button = Wire(c, c, "OnClick");
			Fill(c);
			c.imgItem.gameObject.SetActive(false);
		});
		Reg<UIAttendanceItem>(c =>
		{
			Wire(c, c, "OnBtnAttendance");
			c.gameObject.AddComponent<UITweenScale>();
			Fill(c);
			c.imgClear.gameObject.SetActive(false);
		});
	}

	static GamePanel Hud(Transform canvas)
	{
		GamePanel game = Obj("GamePanel", canvas).AddComponent<GamePanel>();
		Transform g = game.transform;
		Btn("btnTouch", g, game, "Touch");

		UIHP hp = Obj("UIHP", g).AddComponent<UIHP>();
		hp.objName = Obj("objName", hp.transform);
		hp.txtName = El<Text>("txtName", hp.objName.transform);
		hp.btnStageCount = Btn("btnStageCount", hp.transform, hp, "OnBtnBoss");
		hp.txtStageCount = El<Text>("txtStageCount", hp.btnStageCount.transform);
		Fill(hp);
		// The girl's details belong with her name: UIHP.Name hides both for real girls and men.
		hp.txtBossInfo.transform.SetParent(hp.objName.transform, false);

		Make<UIDatePoint>("UIDatePoint", g);
		UIMessage message = Obj("UIMessage", g).AddComponent<UIMessage>();
		// The message gets a CanvasGroup, whose alpha is what Screen checks to leave the message
		// out while it is faded.
		message.canvas = message.gameObject.AddComponent<CanvasGroup>();
		Fill(message);
		Make<UINotice>("UINotice", g);
		UIBonusTimer bonusTimer = Make<UIBonusTimer>("UIBonusTimer", g);
		Wire(bonusTimer, bonusTimer, "OnClick");
		UIEventTimer eventTimer = Make<UIEventTimer>("UIEventTimer", g);
		Wire(eventTimer, eventTimer, "OnClick");
		UINewGirlTimer girlTimer = Make<UINewGirlTimer>("UINewGirlTimer", g);
		Wire(girlTimer, girlTimer, "OnBtnClicked");
		UIBonus bonus = Make<UIBonus>("UIBonus", g);
		Wire(bonus, bonus, "OnClick");

		UIConveyor conveyor = Obj("UIConveyor", g).AddComponent<UIConveyor>();
		// The conveyor is given the Canvas component on the transform passed in.
		conveyor.canvas = canvas.GetComponent<Canvas>();
		for (int i = 0; i < 6; i++)
		{
			GameObject item = Obj("item" + i, conveyor.transform);
			item.AddComponent<Image>();
			UIConveyorItem ci = item.AddComponent<UIConveyorItem>();
			// Items 0 to 2 sit on the left and 3 to 5 on the right.
			ci.position = i < 3 ? UIConveyorItem.ePosition.Left : UIConveyorItem.ePosition.Right;
			Fill(ci);
		}
		Fill(conveyor);

		// One UIGift prototype serves as the prefab of both slots; slot 0 is the left one.
		UIGift gift = Proto<UIGift>();
		Fill(gift);
		game.giftSlots = new UIGiftSlot[2];
		for (int i = 0; i < 2; i++)
		{
			UIGiftSlot slot = Obj(i == 0 ? "giftSlotLeft" : "giftSlotRight", g).AddComponent<UIGiftSlot>();
			slot.isLeft = i == 0;
			slot.prefab = gift.transform;
			game.giftSlots[i] = Fill(slot);
		}

		game.btnMenu = Arr<UIMenuButton>("btnMenu", g, 5);
		// Menu and skill buttons take indexes 0 to 4 in creation order.
		for (int i = 0; i < 5; i++)
			game.btnMenu[i].index = i;
		UISkillButton[] skills = Arr<UISkillButton>("btnSkill", g, 5);
		for (int i = 0; i < 5; i++)
			skills[i].index = i;
		// GamePanel keeps the skill buttons as their GameObjects.
		game.btnSkill = skills.Select(s => s.gameObject).ToArray();

		game.btnNote = Btn("btnNote", g, game, "OnBtnNote").transform;
		// The note button starts hidden, as does the bonus point text below.
		game.btnNote.gameObject.SetActive(false);
		game.btnGift = Btn("btnGift", g, game, "OnBtnGift").gameObject;
		game.txtAutoTime = El<Text>("txtAutoTime", Btn("btnAuto", g, game, "OnBtnAuto").transform);
		Fill(game, "hands", 8, "imgQuestNew", 3, "fonts", 2);
		game.txtBonusPoint.gameObject.SetActive(false);
		return game;
	}

	/// <summary>HUD buttons that open panels (built after them).</summary>
	static void HudButtons(GamePanel game)
	{
		Transform g = game.transform;
		// The quest and option new-marks move under their buttons, and each button passes its
		// panel to Show, which is why this step waits for Panels.
		game.imgQuestNew[0].transform.SetParent(Btn("btnQuest", g, game, "Show", questPanel).transform, false);
		game.imgOptionNew.transform.SetParent(Btn("btnOption", g, game, "Show", optionPanel).transform, false);
		Btn("btnRanking", g, game, "OnBtnRanking");
		Btn("btnCommunity", g, game, "OnBtnCommunity");
		Btn("btnCamera", g, game, "OnBtnScreenshot", "share_message");
		Btn("btnHeart", g, game, "Show", heartPanel);
		Btn("btnSpy", g, game, "Show", spyPanel);
		Btn("btnChat", g, game, "Show", chatPanel);
		Btn("btnAlbum", g, albumPopup, "Show");
		Btn("btnReal", g, realPopup, "Show");
	}

	static T Panel<T>(Transform parent, params object[] lengths) where T : BasePanel
	{
		// The panel object is named after the type, and the name/count pairs pass through to Make
		// unchanged.
		T panel = Make<T>(typeof(T).Name, parent, lengths);
		return panel;
	}

	static void Close(Component panel)
	{
		// Every panel given Close gets a btnClose that calls its Hide.
		Btn("btnClose", panel.transform, panel, "Hide");
	}

	static Transform Hand(Transform parent)
	{
		GameObject hand = Obj("hand", parent, false);
		hand.AddComponent<UITutorialHand>();
		return hand.transform;
	}

	static Transform Content(Transform parent, bool group)
	{
		GameObject content = Obj("content", parent);
		// A ToggleGroup is added only when asked, as for the proposal and album lists.
		if (group)
			content.AddComponent<ToggleGroup>();
		return content.transform;
	}

	static void Panels(Transform c, GamePanel game)
	{
		SkillPanel skill = Obj("SkillPanel", c).AddComponent<SkillPanel>();
		skill.prefab = skillCell;
		skill.hand = Hand(skill.transform);
		Fill(skill, "skills", 7);
		Close(skill);

		GiftPanel gift = Obj("GiftPanel", c).AddComponent<GiftPanel>();
		gift.prefab = giftCell;
		gift.hand = Hand(gift.transform);
		Fill(gift);
		Close(gift);

		ProposalPanel proposal = Obj("ProposalPanel", c).AddComponent<ProposalPanel>();
		proposal.prefab = girlCell;
		proposal.content = Content(proposal.transform, true);
		proposal.panelInfo = Obj("panelInfo", proposal.transform);
		// Six info items named "0" to "5".
		for (int i = 0; i < 6; i++)
			Make<UIInfoItem>(i.ToString(), proposal.panelInfo.transform);
		Fill(proposal);
		Btn("btnGo", proposal.transform, proposal, "OnBtnGo");
		Close(proposal);

		ShopPanel shop = Obj("ShopPanel", c).AddComponent<ShopPanel>();
		shop.tmItem = Obj("tmItem", shop.transform).transform;
		// Fourteen shop rows named "0" to "13".
		for (int i = 0; i < 14; i++)
			El<UIShopListItem>(i.ToString(), shop.tmItem);
		Fill(shop);
		Close(shop);

		SpecPanel spec = Obj("SpecPanel", c).AddComponent<SpecPanel>();
		spec.prefab = specCell;
		Fill(spec, "spriteSpec", 32);
		Wire(spec.btnBuy, spec, "OnBtnBuy");
		Close(spec);

		// Kept in the static field as well, for HudButtons.
		QuestPanel quest = questPanel = Obj("QuestPanel", c).AddComponent<QuestPanel>();
		quest.prefab = questCell;
		Fill(quest);
		Close(quest);

		Close(optionPanel = Panel<OptionPanel>(c, "items", 5));
		Trip(c);
		Close(Panel<AlbumPanel>(c, "photos", 2));

		SpyPanel spy = spyPanel = Panel<SpyPanel>(c);
		Wire(spy.imgNote, spy, "OnBtnNote");
		// The note image starts hidden.
		spy.imgNote.SetActive(false);
		Close(spy);

		HeartPanel heart = heartPanel = Panel<HeartPanel>(c);
		Btn("btnCollect", heart.transform, heart, "Collect");
		Close(heart);

		Close(chatPanel = Panel<ChatPanel>(c));
		IntroPanel intro = Panel<IntroPanel>(c, "talks", 4);
		// Talks alternate sides: 0 and 2 on the left, 1 and 3 on the right.
		for (int i = 0; i < intro.talks.Length; i++)
			intro.talks[i].left = i % 2 == 0;
		Panel<NextLevelPanel>(c);

		RebirthPanel rebirth = Panel<RebirthPanel>(c, "imgEffect", 5, "txtDesc", 3);
		Wire(rebirth.btnGo, rebirth, "OnBtnGo");
		// The camera buttons of this panel and the next call GamePanel's screenshot with
		// "share_message".
		Wire(rebirth.btnCamera, game, "OnBtnScreenshot", "share_message");

		SpecGetPanel specGet = Panel<SpecGetPanel>(c, "imgEffect", 4);
		Wire(specGet.btnGo, specGet, "OnBtnGo");
		Wire(specGet.btnCamera, game, "OnBtnScreenshot", "share_message");

		RealGirlPanel real = Obj("RealGirlPanel", c).AddComponent<RealGirlPanel>();
		ToggleGroup group = Obj("toggles", real.transform).AddComponent<ToggleGroup>();
		// btnOn and btnOff share one ToggleGroup; only btnOn calls OnToggle.
		real.btnOn = MakeToggle(Obj("btnOn", group.transform), group, real, "OnToggle");
		real.btnOff = MakeToggle(Obj("btnOff", group.transform), group, null, null);
		Fill(real, "imgEffect", 4);
		Wire(real.btnGo, real, "OnBtnGo");

		TalkPanel talk = Obj("TalkPanel", c).AddComponent<TalkPanel>();
		talk.gameObject.AddComponent<CanvasGroup>();
		Fill(talk);

		Panel<DevPanel>(c);
		Make<BossEffect>("BossEffect", c);
	}

	static void Trip(Transform c)
	{
		TripPanel trip = Obj("TripPanel", c).AddComponent<TripPanel>();
		Transform t = trip.transform;
		trip.cellPanel = (RectTransform)Obj("cellPanel", t).transform;
		trip.cellPanel.gameObject.AddComponent<CanvasGroup>();
		trip.cellPanel.gameObject.AddComponent<OffScreen>();
		trip.cellGroup = Obj("cellGroup", trip.cellPanel);
		// Twenty-five trip cells named "0" to "24".
		for (int i = 0; i < 25; i++)
			El<UITripCell>(i.ToString(), trip.cellGroup.transform);
		trip.items = Arr<UITripItem>("items", t, 2);
		// The two trip items hold counts of 4 and 3.
		trip.items[0].count = 4;
		trip.items[1].count = 3;
		trip.txtShow = Obj("txtShow", Btn("btnShow", t, trip, "OnBtnShow").transform).transform;

		trip.btnGift = Obj("btnGift", t);
		trip.btnGift.AddComponent<CanvasGroup>();
		trip.imgGiftBox = Arr<Image>("imgGiftBox", trip.btnGift.transform, 3);
		for (int i = 0; i < 3; i++)
			Wire(trip.imgGiftBox[i], trip, "OnBtnGift", i);

		trip.btnFailed = Obj("btnFailed", t);
		trip.btnAds = Btn("btnAds", trip.btnFailed.transform, trip, "OnBtnAd");
		trip.txtAds = El<Text>("txtAds", trip.btnAds.transform);
		Btn("btnCoin", trip.btnFailed.transform, trip, "OnBtnCoin");

		GameObject light = Obj("imgLight", t);
		light.AddComponent<Image>();
		trip.imgLight = light.transform;
		trip.reward = Obj("reward", t);
		trip.imgReward = El<Image>("imgReward", trip.reward.transform);
		Btn("btnReward", trip.reward.transform, trip, "OnBtnReward");
		trip.btnBikini = Btn("btnBikini", t, trip, "OnBtnBikini").gameObject;
		trip.txtBikini = El<Text>("txtBikini", trip.btnBikini.transform);
		trip.imgFade = El<Image>("imgFade", t, false);
		trip.fadeOut = El<SpriteRenderer>("fadeOut", t, false);
		trip.light = El<SpriteRenderer>("light", t, false);
		Fill(trip, "imgGift", 3, "txtGift", 4);
		// Each card's text sits on its card (2: the drawn reward's), so it shows only with it.
		trip.txtGift[0].transform.SetParent(trip.imgGift[0].transform, false);
		trip.txtGift[1].transform.SetParent(trip.imgGift[1].transform, false);
		trip.txtGift[2].transform.SetParent(trip.reward.transform, false);
		trip.txtGift[3].transform.SetParent(trip.imgGift[2].transform, false);
		// After reparenting every gift text has the same name; their parents tell them apart.
		foreach (Text text in trip.txtGift)
			text.name = "txtGift";
	}

	/// <summary>A popup with its "Box" child (BasePopup scales it) and its fields filled.</summary>
	static T Popup<T>(Transform parent, params object[] lengths) where T : BasePopup
	{
		// The Box child exists before T is added, so it is already there when the popup component
		// starts.
		GameObject go = Obj(typeof(T).Name, parent);
		Obj("Box", go.transform);
		return Fill(go.AddComponent<T>(), lengths);
	}

	static T OkCancel<T>(T popup, bool cancel = true) where T : BasePopup
	{
		// btnOK always calls OnBtnOK; btnCancel is added only when cancel is true, which the
		// attendance, free-coin, event and real popups turn off.
		Btn("btnOK", popup.transform, popup, "OnBtnOK");
		if (cancel)
			Btn("btnCancel", popup.transform, popup, "OnBtnCancel");
		return popup;
	}

	static void Popups(Transform c)
	{
		CommonPopup common = Popup<CommonPopup>(c);
		Btn("btnOK", common.transform, common, "OnBtnOK");
		// CommonPopup's cancel button comes from Fill, so it is wired in place; SetButtons later
		// shows or hides this same object.
		Wire(common.btnCancel, common, "OnBtnCancel");

		OkCancel(Popup<NotePopup>(c));
		OkCancel(Popup<AutoTouchPopup>(c));
		OkCancel(Popup<RebirthPopup>(c, "txtNextLevel", 2, "txtNextLevelBonus", 2));
		OkCancel(Popup<SpecPopup>(c));
		OkCancel(Popup<AttendancePopup>(c, "items", 28), false);

		FreeChargerPopup free = Popup<FreeChargerPopup>(c);
		// The loading spinner starts hidden.
		free.rtmLoading.gameObject.SetActive(false);
		Wire(free.btnVideo, free, "OnBtnVideo");
		Btn("btnOfferwall", free.transform, free, "OnBtnOfferwall");
		OkCancel(free, false);

		EventPopup ev = Obj("EventPopup", c).AddComponent<EventPopup>();
		Obj("Box", ev.transform);
		Transform buy = Obj("btnBuy", ev.transform).transform;
		ev.txtPrice = new Text[4];
		for (int i = 0; i < 4; i++)
			ev.txtPrice[i] = El<Text>("txtPrice", Btn(i.ToString(), buy, ev, "OnBtnBuy", i).transform);
		OkCancel(Fill(ev), false);

		NoticePopup notice = Popup<NoticePopup>(c);
		Wire(notice.btnLink, notice, "OnBtnOK");
		// The notice's link calls OnBtnOK and its close button OnBtnCancel.
		Btn("btnClose", notice.transform, notice, "OnBtnCancel");

		MessagePopup message = Obj("MessagePopup", c).AddComponent<MessagePopup>();
		Obj("Box", message.transform);
		message.txtOK = El<Text>("txtOK", Btn("btnOK", message.transform, message, "OnBtnOK").transform);
		Button cancel = Btn("btnCancel", message.transform, message, "OnBtnCancel");
		// MessagePopup keeps its cancel button as a GameObject, with its caption under it.
		message.btnCancel = cancel.gameObject;
		message.txtCancel = El<Text>("txtCancel", cancel.transform);
		Btn("btnClose", message.transform, message, "OnBtnClose");
		Fill(message);

		OkCancel(Popup<ExitPopup>(c));
		OkCancel(Popup<SharePopup>(c));

		AlbumPopup album = albumPopup = Obj("AlbumPopup", c).AddComponent<AlbumPopup>();
		Obj("Box", album.transform);
		album.prefab = albumCell;
		album.content = Content(album.transform, true);
		Fill(album);
		Btn("btnGo", album.transform, album, "OnBtnGo");
		Btn("btnCancel", album.transform, album, "OnBtnCancel");

		// Each texture array gets 32 entries, the same count as the real girls built in Girls.
		RealPopup real = realPopup = Popup<RealPopup>(c, "texReals", 32, "texThumbnails", 32, "texThumbnailsBlur", 32, "items", 8);
		Transform tabs = Obj("btnTab", real.transform).transform;
		for (int i = 0; i < 4; i++)
			Btn(i.ToString(), tabs, real, "OnBtnTab", i);
		OkCancel(real, false);
	}
}
