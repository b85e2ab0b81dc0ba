/*
 * Shows one list cell per gift item and how many items are owned. Show can move a tutorial hand
 * onto the first cell, saves item 0's level and asks for a time-based interstitial ad. Hide
 * compares that level to decide on the gift-hide message and the auto-touch tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

using MovementEffects;

public class GiftPanel : ListPanel<UIGiftListItem> {
	//---------------------------------------------------------------------------------------

	public static GiftPanel Instance { get; private set; }

	public override int NumberOfCells() {
		return AppData.ItemCount;
	}

	//---------------------------------------------------------------------------------------

	public Transform hand;
	public Text txtCount;

	//---------------------------------------------------------------------------------------

	int giftLevel;

	//---------------------------------------------------------------------------------------

	protected override void Awake() {
		base.Awake();
		Instance = this;
	}

	protected override void Start() {
		base.Start();
		UpdateData();
	}

	public override void Show() {
		// While the game panel's tutorial hand is shown, the hand moves onto the first cell's
		// upgrade button and all other cells are hidden, so only item 0 can be tapped.
		if(GamePanel.Instance.hands[1].activeInHierarchy) {
			GamePanel.Instance.hands[1].SetActive(false);
			hand.parent = cells[0].btnUpgrade[0].transform;
			hand.GetComponent<UITutorialHand>().Position = new Vector3(-200f, -80f, 0);
			hand.gameObject.SetActive(true);

			for(int i = 1; i < AppData.ItemCount; ++i) {
				cells[i].gameObject.SetActive(false);
			}
		}

		base.Show();
		CheckNew();

		// Saved so Hide can tell whether item 0 was upgraded while the panel was open.
		giftLevel = AppData.ItemLevel[0];

		AdsManager.Instance.ShowInterstitial(AdsManager.eInterstitialInterval.Time);
	}

	public override void Hide() {
		base.Hide();
		if(giftLevel != AppData.ItemLevel[0]) {
			// Below the romance level limit, the gift-hide message is shown once and the unseen
			// auto-touch tutorial follows after 2 seconds; otherwise it starts at once.
			if(AppData.Level + 1 < AppData.LEVEL_LIMIT_ROMANCE && !AppData.GetTutorial(AppData.TUTORIAL_GIFT_HIDE)) {
				UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("tutorial_gift_hide"), AppData.LEVEL_LIMIT_ROMANCE), 3f);
				UINotice.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("tutorial_gift_hide"), AppData.LEVEL_LIMIT_ROMANCE));
				AppData.SetTutorial(AppData.TUTORIAL_GIFT_HIDE, true);
				if(!AppData.GetTutorial(AppData.TUTORIAL_AUTO_TOUCH)) {
					Timing.RunCoroutine(DelayedTutorial(2f));
				}
			}
			else if(!AppData.GetTutorial(AppData.TUTORIAL_AUTO_TOUCH)) {
				Timing.RunCoroutine(DelayedTutorial(0f));
			}
		}
	}

	IEnumerator<float> DelayedTutorial(float time) {
		// The flag is set before the wait, so a second Hide during the delay does not start
		// another run.
		AppData.SetTutorial(AppData.TUTORIAL_AUTO_TOUCH, true);
		yield return Timing.WaitForSeconds(time);

		AppData.AutoTouchTime = 60f;
		UIMessage.Instance.ShowLocalizedText("auto_touch_desc", 3f);
	}

	public void UpdateData() {
		Create(AppData.ItemCount);
	}

	public void EndTutorial() {
		Instance.hand.gameObject.SetActive(false);
		UserDataManager.SetInt("key_tutorial", 4);
	}

	public void Refresh() {
		foreach(UIGiftListItem cell in cells) {
			cell.Refresh();
		}
	}

	public bool CheckNew() {
		int count = 0;
		for(int i = 0; i < AppData.ItemCount; ++i) {
			if(AppData.ItemLevel[i] > 0) {
				++count;
			}
		}

		txtCount.text = string.Format("({0}/{1})", count, AppData.ItemCount);

		bool result = false;
		double datePoint = AppData.DatePoint;

		// The loop does not stop at the first true, so every cell's CheckNew is called.
		foreach(UIGiftListItem cell in cells) {
			if(cell.CheckNew(datePoint)) {
				result = true;
			}
		}
		return result;
	}
}
