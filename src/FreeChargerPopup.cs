/*
 * A popup that grants coins two ways: a rewarded video limited by a cooldown measured from
 * AppData.FreeCoinTime, and the offerwall, whose whole balance is spent and credited. Show sets
 * the video button from whether a video is loaded, and Refresh runs on Show, every Update and
 * after a reward, so the countdown text keeps moving while the popup is open.
 */
using UnityEngine;
using UnityEngine.UI;
using SoldeFen;

/// <summary>
/// Free coins: a rewarded video once every UIShopListItem.INTERVAL_FREE_COIN seconds, and the
/// Tapjoy offerwall, whose balance is spent into coins.
/// </summary>
public class FreeChargerPopup : BasePopup
{
	public const int VIDEO_COIN = 10;

	public static FreeChargerPopup Instance { get; private set; }

	public RectTransform rtmLoading;
	public Text txtVideo;
	public Button btnVideo;

	/// <summary>
	/// Seconds left before the next video; if the interval were 600 and the last reward came 200
	/// seconds ago, Remain is 400, and zero or less means the video is ready.
	/// </summary>
	long Remain { get { return UIShopListItem.INTERVAL_FREE_COIN - (TimeManager.CurrentTime - AppData.FreeCoinTime); } }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void Show()
	{
		base.Show();

		rtmLoading.gameObject.SetActive(false);
		btnVideo.interactable = AdMob.Instance.IsVideoLoaded;
		Refresh();
	}

	protected override void Update()
	{
		base.Update();
		Refresh();
	}

	void Refresh()
	{
		// Ready shows the reward, such as "Coin +10"; otherwise the remaining time in minutes and
		// seconds.
		txtVideo.text = Remain <= 0 ? string.Format("Coin +{0}", VIDEO_COIN) : TimeManager.ToString(Remain, TimeManager.TimeFormat.MS);
	}

	public void OnBtnVideo()
	{
		if (Remain > 0)
		{
			UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("free_coin_wait"), TimeManager.ToString(Remain, TimeManager.TimeFormat.MS)), 3f);
			return;
		}

		AdMob.Instance.ShowVideo(delegate(bool result) {
			// A video that did not finish grants nothing and leaves the cooldown as it was.
			if (!result)
				return;
			AppData.Coin += VIDEO_COIN;
			// Recording the time starts the next cooldown from now.
			AppData.FreeCoinTime = TimeManager.CurrentTime;
			UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("noti_coin_reward"), VIDEO_COIN), 3f);
			Refresh();
		});
	}

	public void OnBtnOfferwall()
	{
		// TapjoyHandler hides the spinner once the offerwall answers.
		rtmLoading.gameObject.SetActive(true);
		TapjoyHandler.Instance.Init(delegate(int balance) {
			if (balance > 0)
			{
				// The whole balance is spent, and only the amount the spend callback reports is
				// added to the coins.
				TapjoyHandler.Instance.Spend(balance, delegate(int amount) {
					if (amount <= 0)
						return;
					AppData.Coin += amount;
					UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("noti_coin_reward"), amount), 3f);
				});
			}
		});
		TapjoyHandler.Instance.ShowOfferwall();
	}
}
