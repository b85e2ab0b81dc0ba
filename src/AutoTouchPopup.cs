using SoldeFen;

/// <summary>
/// Offers auto touch for a rewarded video: OK plays it and a completed video adds AUTO_TOUCH_TIME
/// seconds.
/// </summary>
public class AutoTouchPopup : BasePopup
{
	const float AUTO_TOUCH_TIME = 600f;

	public static AutoTouchPopup Instance { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void OnBtnOK()
	{
		base.OnBtnOK();
		AdMob.Instance.ShowVideo((result) =>
		{
			if (result)
			{
				AppData.AutoTouchTime = (AppData.AutoTouchTime < 0 ? 0 : AppData.AutoTouchTime) + AUTO_TOUCH_TIME;
				UIMessage.Instance.ShowLocalizedText("auto_touch_reward", 3f);
			}
		});
	}
}
