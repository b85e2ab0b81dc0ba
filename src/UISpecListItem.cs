using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slot i of the spec list: the spec held in AppData.SpecSlot[i] while i is below SpecCount, else
/// an empty slot.
/// </summary>
public class UISpecListItem : UIListItem
{
	public Image imgIcon;
	public Text txtName;
	public Text txtLevel;
	public GameObject imgNew;

	RealGirlData data;

	public override void UpdateData(int index)
	{
		base.UpdateData(index);

		data = index < AppData.SpecCount ? GirlManager.Instance.GetRealGirl(AppData.SpecSlot[index]) : null;
		if (data != null)
		{
			txtName.text = data.Name;
			imgIcon.overrideSprite = SpecPanel.Instance.spriteSpec[data.ImageIndex];
			txtLevel.text = string.Format("Lv.{0}", AppData.SpecLevel[data.Index]);
		}
		else
		{
			txtName.text = string.Empty;
			imgIcon.overrideSprite = SpecPanel.Instance.spriteEmpty;
			txtLevel.text = string.Empty;
		}
	}

	public override bool CheckNew()
	{
		// Only the next free slot is marked, and only when the gems cover its price.
		bool value = Index == AppData.SpecCount && AppData.Gem >= SpecPanel.Price;
		imgNew.SetActive(value);
		return value;
	}

	public void OnClick()
	{
		if (data != null)
			SpecPopup.Instance.Show(data);
	}
}
