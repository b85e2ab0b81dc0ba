using UnityEngine;

/// <summary>
/// The 28-day attendance board; items[i] is day i + 1.
/// </summary>
public class AttendancePopup : BasePopup
{
	public static AttendancePopup Instance { get; private set; }

	/// <summary>
	/// Today's local date as yyyyMMdd, the form AppData.BonusLastDate is stored in.
	/// </summary>
	public static int CurrentDate { get { return TimeManager.GetDate(TimeManager.CurrentTime, true); } }

	public UIAttendanceItem[] items;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void Show()
	{
		base.Show();

		for (int i = 0; i < items.Length; i++)
			items[i].Init(i + 1);
	}
}
