/*
 * Album list entry that shows a girl's thumbnail, blacked out until AppData reports at least one
 * clear, and stores its index as the selected girl when toggled on or clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using SoldeFen;

public class UIAlbumItem : UIListItem
{
	public Image	image;
	public Toggle	toggle;

	void Start()
	{
		transform.localPosition = Vector3.zero;
	}

	public override void UpdateData(int index)
	{
		base.UpdateData(index);
		if (toggle.group == null)
			toggle.group = GetComponentInParent<ToggleGroup>();

		// Two-digit padding: index 3 loads "thumb_girl03".
		image.overrideSprite = SpriteManager.Instance[string.Format("thumb_girl{0:00}", index)];

		Refresh();
	}

	public void Refresh()
	{
		image.color = AppData.GetGirlClear(Index) >= 1 ? Color.white : Color.black;
	}

	public void OnValueChanged(bool value)
	{
		if (value)
			UserDataManager.SelectedGirl = Index;
	}

	public void OnClick()
	{
		UserDataManager.SelectedGirl = Index;
	}
}
