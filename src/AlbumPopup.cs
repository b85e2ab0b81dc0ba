/*
 * Popup listing one album cell per girl. Awake builds the cells and toggles the first one on, and
 * Show refreshes every cell. OnBtnGo opens AlbumPanel only for an existing girl whose clear value
 * is nonzero.
 */
using UnityEngine;

public class AlbumPopup : ListPopup<UIAlbumItem>
{
	public static AlbumPopup Instance { get; private set; }

	UIInfoItem[] items;

	public override int NumberOfCells()
	{
		return AppData.TotalGirlCount;
	}

	protected override void Awake()
	{
		base.Awake();
		Instance = this;

		UpdateData();
	}

	public override void Show()
	{
		base.Show();

		foreach (var cell in cells)
		{
			cell.Refresh();
		}
	}

	public void UpdateData()
	{
		Create(NumberOfCells());
		// The first cell is toggled on, so the list needs at least one girl.
		cells[0].toggle.isOn = true;
	}

	public void OnBtnGo()
	{
		if (GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl) == null)
			return;

		int clear = AppData.GetGirlClear(UserDataManager.SelectedGirl);
		if (clear == 0)
		{
			UIMessage.Instance.ShowLocalizedText("clear_boss", 3f);
			return;
		}

		AlbumPanel.Instance.Show();
		OnBtnOK();
	}
}
