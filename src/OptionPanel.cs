/*
 * Every time the panel opens, each item is rebuilt from AppData and the game panel's new-option
 * marker is hidden. A tap reaches OnOption with the item's index; OnOption acts on that index and
 * then redraws the item. ShowNew turns the item badge and the marker back on.
 */
using UnityEngine;
using Firebase.Messaging;
using SoldeFen;

/// <summary>
/// Options: items[i] runs MENU[i]. Music and push are on/off switches; the others act at once.
/// </summary>
public class OptionPanel : BasePanel
{
	/// <summary>
	/// The position of an entry is also its case number in OnOption, and items must not be longer
	/// than this array, since UpdateItem indexes both with the same i.
	/// </summary>
	static readonly string[] MENU = { "music", "push", "ranking", "community", "restore" };

	public static OptionPanel Instance { get; private set; }

	public UIOptionListItem[] items;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void Show()
	{
		base.Show();

		for (int i = 0; i < items.Length; i++)
			UpdateItem(i);
		GamePanel.Instance.imgOptionNew.SetActive(false);
	}

	void UpdateItem(int index)
	{
		UIOptionListItem item = items[index];
		item.UpdateData(index, MENU[index], OnOption);

		// Indices 0 and 1 are the switches: the localized on or off word is added to whatever text
		// the item shows after UpdateData, and the off image follows.
		if (index <= 1)
		{
			bool on = index == 0 ? AppData.Music : AppData.PushMessage;
			item.txtName.text = string.Format("{0} {1}", item.txtName.text, GoogleDocsLocalization.Instance.Get(on ? "option_on" : "option_off"));
			item.imgOff.SetActive(!on);
		}
	}

	void OnOption(int index)
	{
		items[index].imgNew.SetActive(false);

		switch (index)
		{
		case 0:
			AppData.Music = !AppData.Music;
			if (AppData.Music)
				GamePanel.Instance.bgm.Play();
			else
				GamePanel.Instance.bgm.Stop();
			break;
		case 1:
			AppData.PushMessage = !AppData.PushMessage;
			if (AppData.PushMessage)
				FirebaseMessaging.Subscribe("noti");
			else
				FirebaseMessaging.Unsubscribe("noti");
			break;
		case 2:
			GamePanel.Instance.OnBtnRanking();
			break;
		case 3:
			GamePanel.Instance.OnBtnCommunity();
			break;
		case 4:
			InAppPurchaseManager.Instance.Restore();
			break;
		}

		// Redraws only this item, so a switch's label and off image reflect the value that was
		// just toggled.
		UpdateItem(index);
	}

	public void ShowNew(int index)
	{
		items[index].imgNew.SetActive(true);
		GamePanel.Instance.imgOptionNew.SetActive(true);
	}
}
