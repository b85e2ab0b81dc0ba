/*
 * Shows one girl's thumbnail in a toggle list. UpdateData ties the item to a slot index, loads her
 * sprite and joins the parent's ToggleGroup, then Refresh draws the lock and colour from her clear
 * value. Switching the item on makes her the selected girl and refreshes ProposalPanel for her.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGirlThumbListItem : UIListItem
{
	public Image image;
	public Toggle toggle;
	public GameObject imgLock;

	public override void UpdateData(int index)
	{
		base.UpdateData(index);
		// The group is taken from the parent once, so all thumbnails in the list share it and
		// switching one on switches the others off.
		if (toggle.group == null)
			toggle.group = GetComponentInParent<ToggleGroup>();

		// The index is zero-padded to two digits, so index 3 asks for "thumb_girl03".
		image.overrideSprite = SpriteManager.Instance[string.Format("thumb_girl{0:00}", index)];

		Refresh();
	}

	public override void Refresh()
	{
		// Clear 0 is locked (boss not beaten yet); 1 and 2 show her in full colour.
		int clear = AppData.GetGirlClear(Index);
		imgLock.SetActive(clear == 0);
		image.color = clear >= 1 ? Color.white : Color.black;
	}

	public void OnValueChanged(bool value)
	{
		// The group also switches the previous thumbnail off, which calls this with false;
		// ignoring false leaves the selection to the thumbnail switched on.
		if (value)
		{
			UserDataManager.SelectedGirl = Index;
			ProposalPanel.Instance.Refresh(Index);
		}
	}
}
