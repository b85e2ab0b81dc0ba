/*
 * Runs a trip minigame over a 5-by-5 grid. Show rolls two distinct items, hides them in map as
 * straight pieces of 4 and 3 cells, draws the hidden reward tier from PROBABILITY by level, and
 * the show coroutine fades in while it swaps girl and background. Each Open call spends one of
 * Count tries. Uncovering every item starts the gift shuffle, while reaching zero tries shows the
 * failure button until ads or coins add tries through AddCount. The box picked in OnBtnGift always
 * reveals the tier fixed in Show, and OnBtnReward pays it out and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SoldeFen;

public class TripPanel : BasePanel
{
	public static TripPanel Instance { get; private set; }
	/// <summary>
	/// Every change to count in this class goes through this setter, so txtCount always shows the
	/// remaining tries.
	/// </summary>
	public int Count
	{
		get
		{
			return count;
		}
		private set
		{
			count = value;
			txtCount.text = count.ToString();
		}
	}
	/// <summary>
	/// BONUS_ADS and BONUS_COIN are the tries added per ad or per purchase. OnBtnCoin also takes
	/// BONUS_COIN as the coin price. REWARD_COIN replaces the bikini prize when girlClear is
	/// already 2.
	/// </summary>
	public const int BONUS_ADS = 50;
	public const int BONUS_COIN = 50;
	public const int BONUS_COIN_PRICE = 50;
	public const int REWARD_COIN = 100;

	public GameObject body;
	public UITripItem[] items;

	public GameObject cellGroup;
	UITripCell[] cells;
	public Image imgFade;
	public RectTransform cellPanel;
	/// <summary>
	/// True while the cell panel rests in its raised position. AnimCellPanel updates it only when a
	/// slide finishes.
	/// </summary>
	bool showCellPanel = true;
	/// <summary>
	/// Resting anchored y of the cell panel, read in Awake. The lowered position is 500 units below
	/// it.
	/// </summary>
	float startCellPanel;
	public Transform txtShow;
	public Text txtCount;
	public Text txtTalk;
	public GameObject btnGift;
	public GameObject btnFailed;
	public Transform imgLight;
	public Image[] imgGift;
	public Image[] imgGiftBox;
	public Text[] txtGift;
	public Text txtAds;
	public Button btnAds;
	public Image imgReward;
	public SpriteRenderer fadeOut;
	public SpriteRenderer light;
	public GameObject reward;
	public GameObject btnBikini;
	public Text txtBikini;
	CanvasGroup cellCanvas;
	CanvasGroup giftCanvas;

	/// <summary>
	/// Rows hold values and columns are the difficulty 0 to 2. Rows 0 and 1 bound the first
	/// love-point fraction and rows 2 and 3 bound the second. Rows 6 and 5 are thresholds on one
	/// roll that picks the reward tier.
	/// </summary>
	public static float[][] PROBABILITY = new float[][] {
		new float[] { 3f / 100, 4f / 100, 5f / 100 },
		new float[] { 5f / 100, 6f / 100, 7f / 100 },
		new float[] { 5f / 100, 6f / 100, 7f / 100 },
		new float[] { 6f / 100, 7f / 100, 8f / 100 },
		new float[] { 70f / 100, 65f / 100, 60f / 100 },
		new float[] { 29f / 100, 33f / 100, 37f / 100 },
		new float[] { 1f / 100, 2f / 100, 3f / 100 }
	};

	/// <summary>
	/// Flat 5-by-5 grid indexed y * 5 + x. -1 marks an empty cell, and any other value is the index
	/// of the item occupying it.
	/// </summary>
	int[] map;

	/// <summary>
	/// Fractions of DataManager.Girl.Bonus paid for tier 0 (slot 0) and tier 1 (slot 1).
	/// </summary>
	float[] rewardValue = new float[2];

	/// <summary>
	/// Baseline y of the gift images, reset in Show and used as the rise origin in AnimGift.
	/// </summary>
	float y;
	/// <summary>
	/// Ad bonuses still allowed this trip: 2 when a video is loaded at Show, else 0.
	/// </summary>
	int adsCount = 0;
	/// <summary>
	/// Hidden reward tier: 0 and 1 pay love points, and 2 pays the bikini or coins. It also indexes
	/// the matching imgGift image.
	/// </summary>
	int rewardResult = 0;
	bool isBikini = false;
	/// <summary>
	/// Blocks OnBtnGift while the shuffle or a reveal is running.
	/// </summary>
	bool isAnimGift = false;
	int girlClear;
	int count;
	Vector3 startPos;
	/// <summary>
	/// Stops a second AnimCellPanel slide from starting while one is in progress.
	/// </summary>
	bool isAnimation = false;

	protected override void Awake()
	{
		base.Awake();

		Instance = this;

		cells = cellGroup.GetComponentsInChildren<UITripCell>();

		startCellPanel = cellPanel.anchoredPosition.y;
		cellCanvas = cellPanel.GetComponent<CanvasGroup>();

		giftCanvas = btnGift.GetComponent<CanvasGroup>();

		// The first gift's local position is the reference for every gift's height.
		startPos = imgGift[0].transform.localPosition;
	}

	protected override void Start()
	{
		base.Start();
	}

	public override void Show()
	{
		base.Show();

		// Each trip starts with 10 tries.
		Count = 10;
		btnGift.SetActive(false);
		btnFailed.SetActive(false);

		body.SetActive(false);
		reward.SetActive(false);
		
		// Re-rolls the second item until it differs from the first, so the two pieces never share
		// a map value. This needs AppData.ItemCount of at least 2.
		items[0].Init(Random.Range(0, AppData.ItemCount));
		do
		{
			items[1].Init(Random.Range(0, AppData.ItemCount));
		} while (items[0].Index == items[1].Index);

		GenerateMap();

		cellPanel.gameObject.SetActive(false);
		imgLight.gameObject.SetActive(false);

		// Puts every gift back at the baseline height, undoing the lift from a previous shuffle.
		y = startPos.y;
		foreach (var image in imgGift)
		{
			var pos = image.transform.localPosition;
			pos.y = y;
			image.transform.localPosition = pos;
			image.gameObject.SetActive(false);
		}

		girlClear = AppData.GetGirlClear(UserDataManager.SelectedGirl);

		// Example: level 48 gives difficulty 0, levels 49 to 58 give 1, and 59 and up give 2.
		int difficulty = 0;
		if (AppData.Level < 49)
			difficulty = 0;
		else if (AppData.Level < 59)
			difficulty = 1;
		else
			difficulty = 2;

		rewardResult = 0;
		// The thresholds are cumulative. At difficulty 0, a value of 0.005 gives tier 2, 0.2 gives
		// tier 1 (at most 0.29), and 0.5 gives tier 0. That makes tier 1 about 28 percent likely.
		float value = Random.value;
		if (value <= PROBABILITY[6][difficulty])
			rewardResult = 2;
		else if (value <= PROBABILITY[5][difficulty])
			rewardResult = 1;
		else
			rewardResult = 0;
		// At difficulty 0, tier 0 pays between 3 and 4 percent of Bonus and tier 1 between 5 and 6
		// percent.
		rewardValue[0] = Random.Range(PROBABILITY[0][difficulty], PROBABILITY[1][difficulty]);
		rewardValue[1] = Random.Range(PROBABILITY[2][difficulty], PROBABILITY[3][difficulty]);

		txtGift[0].text = string.Format("LOVE POINT\n{0}", (DataManager.Girl.Bonus * rewardValue[0]).ToMetricPrefixString());
		txtGift[1].text = string.Format("LOVE POINT\n{0}", (DataManager.Girl.Bonus * rewardValue[1]).ToMetricPrefixString());
		// Once girlClear is 2, the third gift shows coins instead of the bikini sprite. The coin
		// icon needs an explicit size because native size is only used for the bikini.
		if (girlClear == 2)
		{
			txtGift[3].text = "Coin +" + REWARD_COIN;
			imgGift[2].overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "icon_coin");
		imgGift[2].rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 100f);
		imgGift[2].rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 106f);
		}
		else
		{ 	imgGift[2].overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "trip_bikini");
			imgGift[2].SetNativeSize();
			txtGift[3].text = "FREE";
		
			}

		// An ad bonus is offered only if a video is already loaded when the trip opens.
		if (AdMob.Instance.IsVideoLoaded)
		{
			adsCount = 2;
			btnAds.interactable = true;
			txtAds.text = GoogleDocsLocalization.Instance.Get("romance_button_ads");
		}
		else
		{
			adsCount = 0;
			btnAds.interactable = false;
			txtAds.text = GoogleDocsLocalization.Instance.Get("romance_button_ads_end");
		}

		isBikini = false;
		// For a cleared girl the button toggles the outfit. Otherwise it shows the store price of
		// a product id built from the two-digit girl number, for example girl 3 gives
		// intothelove_bikini03.
		txtBikini.text = girlClear == 2 ? "ON" : InAppPurchaseManager.Instance.GetProductPrice(string.Format("intothelove_bikini{0:00}", UserDataManager.SelectedGirl));
		isAnimGift = false;

		ShowCellPanel(true);

		// The trip is recorded as soon as it is shown, whether or not the puzzle is solved.
		AppData.AddGirlTrip(UserDataManager.SelectedGirl);

		if (!AppData.GetTutorial(AppData.TUTORIAL_ROMANDE_DESC))
		{
			UIMessage.Instance.ShowLocalizedText("romance_puzzle_desc", 3f);
			AppData.SetTutorial(AppData.TUTORIAL_ROMANDE_DESC, true);
		}

        //측정분석 - Retention 
        IgaworksManager.Retention("Trip", "Show");

        //측정분석 - First Time Experience
        IgaworksManager.FirstTimeExperience("Trip", "Show");

		AdsManager.Instance.HideBottom();
	}

	protected override IEnumerator AnimShow()
	{
		Color color = Color.white;
		color.a = 0f;
		imgFade.gameObject.SetActive(true);

		// The alpha rises on an ease-out sine curve over half a second, using fixed-update steps.
		float time = 0f;
		float duration = .5f;
		while (time < duration)
		{
			imgFade.color = color;
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			color.a = Mathf.Lerp(0f, 1f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
		}

		// The selected girl, background and body are swapped only while the screen is fully
		// covered, so the change is never seen.
		GirlManager.Instance.Current.gameObject.SetActive(false);
		GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl).Appear(AppData.GirlBikini[UserDataManager.SelectedGirl] == 1);
		BackgroundManager.Instance.ChangeTrip();

		body.SetActive(true);
		GamePanel.Instance.Hide();

		time = 0f;
		while (time < duration)
		{
			imgFade.color = color;
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			color.a = Mathf.Lerp(1f, 0f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
		}
		imgFade.color = Color.clear;
		imgFade.gameObject.SetActive(false);

		EndShow();

		txtTalk.text = GoogleDocsLocalization.Instance.Get("trip_start");

		// If the panel was slid down during an earlier trip, it slides back up once the fade ends.
		if (!showCellPanel)
			StartCoroutine(AnimCellPanel(!showCellPanel));
	}

	protected override IEnumerator AnimHide()
	{
		Color color = Color.white;
		color.a = 0f;
		imgFade.gameObject.SetActive(true);

		float time = 0f;
		float duration = .5f;
		while (time < duration)
		{
			imgFade.color = color;
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			color.a = Mathf.Lerp(0f, 1f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
		}

		// Mirrors AnimShow: under full cover it removes the trip girl, restores the current girl,
		// background and GamePanel.
		GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl).gameObject.SetActive(false);
		GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl).Disappear();
		GirlManager.Instance.Current.gameObject.SetActive(true);
		BackgroundManager.Instance.Restore();

		body.SetActive(false);
		GamePanel.Instance.Show();

		time = 0f;
		while (time < duration)
		{
			imgFade.color = color;
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			color.a = Mathf.Lerp(1f, 0f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
		}
		imgFade.color = Color.clear;
		imgFade.gameObject.SetActive(false);

		EndHide();

		// The cell panel is deactivated only after EndHide, once the fade has cleared.
		cellPanel.gameObject.SetActive(false);

		AdsManager.Instance.ShowBottom();
	}

	public void Open(int index)
	{
		// Every call spends a try, including a miss on an empty cell.
		--Count;

		// A miss (index -1 or less) stops here unless it used the last try, in which case the
		// failure check below still runs.
		if (Count > 0 && index <= -1)
			return;

		bool clear = true;
		// Opens the item whose index matches and checks whether every item is now fully uncovered.
		foreach (var item in items)
		{
			if (item.Index == index)
				item.Open();

			if (!item.Clear)
				clear = false;
		}

		// Clearing the puzzle takes priority over running out of tries, so uncovering the last
		// piece on the final try still succeeds.
		if (clear)
		{
			StartCoroutine(AnimShuffle());

			txtTalk.text = GoogleDocsLocalization.Instance.Get("trip_select");

            //측정분석 - Retention 
            IgaworksManager.Retention("Trip", "Success");

            //측정분석 - First Time Experience
            IgaworksManager.FirstTimeExperience("Trip", "Success");
		}
		else if (Count == 0)
		{
			// On failure the panel slides down and btnFailed stays up until AddCount hides it.
			StartCoroutine(AnimCellPanel(false));
			btnFailed.SetActive(true);

            //측정분석 - Retention 
            IgaworksManager.Retention("Trip", "Fail");

            //측정분석 - First Time Experience
            IgaworksManager.FirstTimeExperience("Trip", "Fail");

			if (!AdMob.Instance.IsVideoLoaded)
				UIMessage.Instance.ShowLocalizedText("no_ads_count", 3f);
		}
	}

	IEnumerator AnimShuffle()
	{
		// Set before anything else so gift clicks are ignored until the boxes stop moving.
		isAnimGift = true;
		StartCoroutine(AnimShowCellPanel(false));

		btnGift.SetActive(true);
		giftCanvas.alpha = 1f;

		// All three boxes are reset to opaque and 1.5 scale, undoing the fade and grow from the
		// previous reveal.
		for (int i = 0; i < 3; ++i)
		{
			imgGiftBox[i].color = Color.white;
			imgGiftBox[i].transform.localScale = Vector3.one * 1.5f;
			imgGiftBox[i].gameObject.SetActive(true);
		}

		// Slots 0, 1 and 2 sit at x -225, 0 and 225. offset and its partner are always 1 and 2, so
		// the three slots differ. Example: rewardResult 1, index 0, offset 2 puts imgGift[1] at
		// -225, imgGift[2] at 225 and imgGift[0] at 0.
		int index = Random.Range(0, 3);
		int offset = Random.Range(1, 3);

		var pos = imgGift[0].transform.localPosition;
		float start = pos.y;
		pos.y += 200f;
		pos.x = 225f * (index - 1);
		imgGift[rewardResult % 3].transform.localPosition = pos;
		pos.x = 225f * ((index + offset) % 3 - 1);
		imgGift[(1 + rewardResult) % 3].transform.localPosition = pos;
		pos.x = 225f * ((index + (offset == 2 ? 1 : 2)) % 3 - 1);
		imgGift[(2 + rewardResult) % 3].transform.localPosition = pos;

		foreach (var image in imgGift)
			image.gameObject.SetActive(true);

		// The gifts are shown 200 units above the boxes for half a second, then dropped into them.
		yield return new WaitForSeconds(.5f);

		// pos.y still holds the raised height, and start is the resting height.
		yield return StartCoroutine(AnimHideGifts(pos.y, start));
		yield return StartCoroutine(AnimShuffleBox());

		isAnimGift = false;
	}

	IEnumerator AnimHideGifts(float top, float bottom)
	{
		float time = 0f;
		float duration = 1f;

		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			float t = Mathf.Sin(time / duration * Mathf.PI * 0.5f);

			for (int i = 0; i < 3; ++i)
			{
				var pos = imgGift[i].transform.localPosition;
				pos.y = Mathf.Lerp(top, bottom, t);
				imgGift[i].transform.localPosition = pos;
			}

			time += Time.fixedDeltaTime;
		}

		// Snaps to the exact bottom height and hides each gift, since the eased loop may stop
		// short.
		for (int i = 0; i < 3; ++i)
		{
			var pos = imgGift[i].transform.localPosition;
			pos.y = bottom;
			imgGift[i].transform.localPosition = pos;
			imgGift[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Runs in three one-second phases. First, box 2 always takes the negated x of box 0. Next, all
	/// boxes jitter within 20 units at a shared height. Finally, box 1 is centred while boxes 0 and
	/// 2 ease back out to their start x and its mirror.
	/// </summary>
	IEnumerator AnimShuffleBox()
	{
		float time = 0f;
		float duration = 1f;

		var pos = imgGiftBox[0].transform.localPosition;
		Vector3 start = pos;
		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			float t = time / duration;
			pos.x = Mathf.Lerp(pos.x, -10f, t);
			imgGiftBox[0].transform.localPosition = pos;
			pos.x *= -1f;
			imgGiftBox[2].transform.localPosition = pos;
			time += Time.fixedDeltaTime;
		}

		time = 0f;
		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			pos.y = start.y + Random.Range(-20f, 20f);
			for (int i = 0; i < 3; ++i)
			{
				pos.x = Random.Range(-20f, 20f);
				imgGiftBox[i].transform.localPosition = pos;
			}
			time += Time.fixedDeltaTime;
		}

		time = 0f;
		// Resets to the captured start so the jitter offsets do not carry into the final spread.
		pos = start;
		pos.x = 0f;
		imgGiftBox[1].transform.localPosition = pos;

		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			float t = Mathf.Sin(time / duration * Mathf.PI * 0.5f);
			pos.x = Mathf.Lerp(-10f, start.x, t);
			imgGiftBox[0].transform.localPosition = pos;
			pos.x *= -1f;
			imgGiftBox[2].transform.localPosition = pos;
			time += Time.fixedDeltaTime;
		}
	}

	public void ShowCellPanel(bool show)
	{
		StartCoroutine(AnimShowCellPanel(show));
	}

	IEnumerator AnimShowCellPanel(bool show)
	{
		cellPanel.gameObject.SetActive(true);
		// Showing grows in from 1.25 scale while fading in, and hiding grows to 1.5 while fading
		// out.
		cellPanel.localScale = Vector3.one * (show ? 1.25f : 1f);
		cellCanvas.alpha = show ? 0f : 1f;

		float time = 0f;
		float duration = .5f;
		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			cellCanvas.alpha = show ? time / duration : 1f - time / duration;
			cellPanel.localScale = Vector3.one * (show ? Mathf.Lerp(1.25f, 1f, time / duration) : Mathf.Lerp(1f, 1.5f, time / duration));
		}

		// Alpha and scale are restored before the active state is set, so the next show starts
		// from a clean state.
		cellCanvas.alpha = 1f;
		cellPanel.localScale = Vector3.one;
		cellPanel.gameObject.SetActive(show);
	}

	public void OnBtnShow()
	{
		StartCoroutine(AnimCellPanel(!showCellPanel));
	}

	IEnumerator AnimCellPanel(bool show)
	{
		// Requests that arrive mid-slide are dropped rather than queued.
		if (isAnimation)
			yield break;

		isAnimation = true;

		var pos = cellPanel.anchoredPosition;

		txtShow.localRotation = Quaternion.Euler(0f, 0f, 0f);

		float time = 0f;
		float duration = .25f;
		// The panel slides between its rest y and 500 units below over a quarter second. txtShow
		// turns 180 degrees in step with it.
		float offset = startCellPanel - 500f;
		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.deltaTime;
			float t = Mathf.Sin(time / duration * Mathf.PI * 0.5f);
			pos.y = show ? Mathf.Lerp(offset, startCellPanel, t) : Mathf.Lerp(startCellPanel, offset, t);
			cellPanel.anchoredPosition = pos;
			txtShow.localRotation = Quaternion.Euler(0f, 0f, show ? Mathf.Lerp(180f, 0f, t) : Mathf.Lerp(0f, 180f, t));
		}

		isAnimation = false;

		// Updated only at the end, so a call during the slide still sees the old state.
		showCellPanel = show;
	}

	public void OnBtnAd()
	{
		CommonPopup.Instance.SetButtons(CommonPopup.eButtonStyle.YesNo).SetTitle("BONUS").SetMessage(GoogleDocsLocalization.Instance.Get("romance_popup_bonus")).SetOKHandler(delegate
		{
            //측정분석 - Retention 
            IgaworksManager.Retention("Trip", "Ads");

            //측정분석 - First Time Experience
            IgaworksManager.FirstTimeExperience("Trip", "Ads");

			// Each confirmed ad uses one of the trip's ad bonuses, and the button is disabled when
			// none remain.
			if (--adsCount == 0)
			{
				txtAds.text = GoogleDocsLocalization.Instance.Get("romance_button_ads_end");
				btnAds.interactable = false;
			}

			AdMob.Instance.ShowVideo(delegate(bool result) {
				// Adds BONUS_ADS tries whatever the video result is.
				AddCount(BONUS_ADS);
				// A later ad needs a video ready after this one, otherwise the button is turned
				// off early.
				if (!AdMob.Instance.IsVideoLoaded)
				{
					adsCount = 0;
					btnAds.interactable = false;
					txtAds.text = GoogleDocsLocalization.Instance.Get("romance_button_ads_end");
				}
			});
		}).Show();
	}

	public void OnBtnCoin()
	{
		// BONUS_COIN coins buy BONUS_COIN extra tries. Nothing is spent when the balance is short.
		if (AppData.Coin < BONUS_COIN)
		{
			UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("not_enough_coin"), 3f);
			return;
		}

		AppData.Coin -= BONUS_COIN;
		AddCount(BONUS_COIN);
	}

	public void AddCount(int c)
	{
		Count += c;

		// Brings the lowered cell panel back up so the new tries can be used.
		if (!showCellPanel)
			StartCoroutine(AnimCellPanel(!showCellPanel));

		btnFailed.SetActive(false);
	}

	/// <summary>
	/// Fades to black over 0.25 seconds, then shrinks a light from scale 30 to 3 and then to 0.01
	/// on the girl's face over 4 seconds. It then fades black to white and white to clear over 3
	/// seconds, and finally shows the reward.
	/// </summary>
	IEnumerator AnimFadeOut()
	{
		fadeOut.gameObject.SetActive(true);
		light.gameObject.SetActive(true);

		Color color = Color.black;
		color.a = 0f;

		float time = 0f;
		float duration = .25f;
		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			color.a = time / duration;
			fadeOut.color = color;
		}

		light.transform.position = GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl).imgFace.transform.position;

		time = 0f;
		duration = 2f;
		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			light.transform.localScale = Vector3.one * Mathf.Lerp(30f, 3f, time / duration);
		}

		time = 0f;
		duration = 2f;
		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			light.transform.localScale = Vector3.one * Mathf.Lerp(3f, 0.01f, time / duration);
		}
		light.gameObject.SetActive(false);

		time = 0f;
		duration = 2f;
		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			fadeOut.color = Color.Lerp(Color.black, Color.white, time / duration);
		}

		time = 0f;
		duration = 1f;
		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			fadeOut.color = Color.Lerp(Color.white, Color.clear, time / duration);
		}
		fadeOut.gameObject.SetActive(false);

		txtTalk.text = GoogleDocsLocalization.Instance.Get("trip_end");

		reward.SetActive(true);
	}

	void GenerateMap()
	{
		// Every cell starts empty, since SetItem only places on -1 cells.
		map = new int[cells.Length];
		for (int i = 0; i < cells.Length; ++i)
			map[i] = -1;

		// The first item takes 4 cells and the second takes 3. Each cell is then told its map
		// value.
		SetItem(items[0].Index, 4);
		SetItem(items[1].Index, 3);

		for (int i = 0; i < cells.Length; ++i)
		{
			cells[i].Init(map[i]);
		}
	}
	int GetPoint(int x, int y)
	{
		// Positions off the 5-by-5 grid read as 0. That is not -1, so SetItem treats the border as
		// occupied.
		if (x < 0 || x >= 5 || y < 0 || y >= 5)
			return 0;
		return map[y * 5 + x];
	}
	void SetPoint(int x, int y, int v)
	{
		map[y * 5 + x] = v;
	}
	void SetItem(int item, int count)
	{
		int c = 1;

		int px;
		int py;
		int x = 0, y = 0;
		// Picks a random empty starting cell, which stays the anchor in px and py.
		do
		{
			x = Random.Range(0, 5);
			y = Random.Range(0, 5);
		} while (GetPoint(x, y) != -1);

		SetPoint(x, y, item);
		px = x;
		py = y;

		// Directions 0 to 3 are +y, -y, +x and -x. Values 4 to 7 reach the same four moves in
		// reversed pairs.
		int dir = Random.Range(0, 4);
		do
		{
			switch (dir)
			{
			case 0: case 5: ++y; break;
			case 1: case 4: --y; break;
			case 2: case 7: ++x; break;
			case 3: case 6: --x; break;
			}

			// On a free cell the walk places a piece and keeps going from there. On a blocked cell
			// it returns to the anchor with a new direction.
			if (GetPoint(x, y) == -1)
			{
				SetPoint(x, y, item);
				++c;
			}
			else
			{
				// The first block reverses along the same axis. A block while reversed switches
				// axis: vertical 4 or 5 goes to horizontal 2 or 3, and horizontal 6 or 7 goes to
				// vertical 0 or 1. Example: count 4, anchor (2,2), dir 0 places (2,3) and (2,4).
				// (2,5) is off the grid, so dir becomes 4, and the walk from the anchor places
				// (2,1).
				if (dir < 4)
					dir += 4;
				else if (dir < 6)
					dir = Random.Range(2, 4);
				else
					dir = Random.Range(0, 2);

				x = px;
				y = py;
			}

		} while (c < count);
	}

	public void OnBtnGift(int index)
	{
		if (isAnimGift)
			return;
		StartCoroutine(AnimGiftSelect(index));
	}

	IEnumerator AnimGiftSelect(int index)
	{
		isAnimGift = true;

		// Tiers 0 and 1 show the love points from their own rewardValue slot. Tier 2 shows coins
		// or the bikini, depending on girlClear.
		if (rewardResult != 2)
		{
			imgReward.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "dp_bonus");
			txtGift[2].text = string.Format("LOVE POINT\n{0}\n", (DataManager.Girl.Bonus * (rewardResult == 0 ? rewardValue[0] : rewardValue[1])).ToMetricPrefixString());
		}
		else
		{
			imgReward.overrideSprite = girlClear == 2 ?
				ResourceCache.Load<Sprite>("Atlas/AtlasUI", "icon_coin") :
			   ResourceCache.Load<Sprite>("Atlas/AtlasUI", "trip_bikini");
			txtGift[2].text = girlClear == 2 ? "Coin +" + REWARD_COIN : "FREE";
		}
		imgReward.SetNativeSize();

		// Uses the same layout rule as AnimShuffle, but with the clicked box as the slot of
		// imgGift[rewardResult]. The pick only decides where the fixed prize appears.
		int offset = Random.Range(1, 3);

		var pos = imgGift[0].transform.localPosition;
		pos.x = 225f * (index - 1);
		imgGift[rewardResult % 3].transform.localPosition = pos;
		pos.x = 225f * ((index + offset) % 3 - 1);
		imgGift[(1 + rewardResult) % 3].transform.localPosition = pos;
		pos.x = 225f * ((index + (offset == 2 ? 1 : 2)) % 3 - 1);
		imgGift[(2 + rewardResult) % 3].transform.localPosition = pos;

		foreach (var image in imgGift)
			image.gameObject.SetActive(true);

		// The glow is placed on the winning gift before it rises, and both float up together.
		imgLight.transform.position = imgGift[rewardResult].transform.position;
		foreach (var box in imgGiftBox)
			StartCoroutine(AnimGiftBox(box));

		yield return new WaitForSeconds(.5f);

		imgLight.gameObject.SetActive(true);
		StartCoroutine(AnimGift(imgGift[rewardResult], 50f));
		StartCoroutine(AnimGift(imgLight.GetComponent<Image>(), 50f));

		SoundManager.Instance.Play("date_change");

		yield return new WaitForSeconds(.5f);

		txtTalk.text = GoogleDocsLocalization.Instance.Get("trip_end");

		reward.SetActive(true);
	}

	IEnumerator AnimGiftBox(Image image)
	{
		Color color = image.color;

		float time = 0f;
		float duration = .5f;
		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			// Each box fades out while growing from 1.5 to 2 scale, then is hidden.
			color.a = 1f - time / duration;
			image.color = color;
			image.transform.localScale = Vector3.one * Mathf.Lerp(1.5f, 2f, time / duration);
		}

		image.gameObject.SetActive(false);
	}

	IEnumerator AnimGift(Image image, float offset)
	{
		var pos = image.transform.localPosition;

		giftCanvas.alpha = 1f;

		float time = 0f;
		float duration = 2f;
		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;

			// The shared gift canvas stays opaque for the first half. It then follows sin of the
			// elapsed fraction of pi, from 1 at the midpoint down to 0.
			if (time > duration * .5f)
				giftCanvas.alpha = Mathf.Sin(time / duration * Mathf.PI);

			// The rise is measured from the baseline y field, not the image's current height.
			pos.y = y + Mathf.Sin(time / duration * Mathf.PI * .5f) * offset;
			image.transform.localPosition = pos;
		}
		giftCanvas.alpha = 0f;
	}

	public void OnBtnReward()
	{
		// Ignored unless the panel is fully shown, so clicks during the hide fade cannot pay
		// twice.
		if(State != eState.Show)
			return;

		// Tier 2 pays REWARD_COIN coins for a girl with girlClear already 2. Otherwise it sets
		// girlClear to 2. Other tiers add Bonus times their rolled fraction to DatePoint.
		if (rewardResult == 2)
		{
			if (girlClear == 2)
				AppData.Coin += REWARD_COIN;
			else
				AppData.SetGirlClear(UserDataManager.SelectedGirl, 2);
		}
		else
			AppData.DatePoint += DataManager.Girl.Bonus * (rewardResult == 0 ? rewardValue[0] : rewardValue[1]);

		Hide();
	}

	public void OnBtnBikini()
	{
        //측정분석 - Retention 
        IgaworksManager.Retention("Trip", "Bikini");

        //측정분석 - First Time Experience
        IgaworksManager.FirstTimeExperience("Trip", "Bikini");

		// With girlClear 2 the button toggles the outfit, and its label names the next action.
		// Otherwise it starts a store purchase for this girl's product id.
		if (girlClear == 2)
		{
			isBikini = !isBikini;
			txtBikini.text = isBikini ? "OFF" : "ON";
			GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl).Appear(isBikini);
		}
		else
		{
            InAppPurchaseManager.Instance.Buy(string.Format("intothelove_bikini{0:00}", UserDataManager.SelectedGirl),
                delegate
                {
                    
                });
		}
	}
}
