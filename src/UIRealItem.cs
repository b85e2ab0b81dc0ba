/*
 * Shows one thumbnail in the real popup grid, with eight slots per tab. Unlocked entries (level
 * above zero) show the sharp image and open the detail panel on click, and locked ones show a
 * dimmed blur.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SoldeFen;

public class UIRealItem : MonoBehaviour
{
    public Image imgGirl;
    public Text txtLevel;
    public Text txtToggle;
    public GameObject imgBar;

    public int Index { get; private set; }

    public void Init(int index)
    {
		// For example, tab 2 and slot 3 give Index 19.
		Index = RealPopup.Instance.CurrentTab * 8 + index;
		txtLevel.text = string.Format("Lv.{0}", AppData.RealLevel[Index]);
        txtToggle.text = AppData.RealShow[Index] == 1 ? "ON" : "OFF";
    }

    public void Show()
    {
		if (AppData.RealLevel[Index] > 0)
		{
			imgGirl.overrideSprite = RealPopup.Instance.texThumbnails[Index];
			imgGirl.color = Color.white;
		}
		else
		{
			imgGirl.overrideSprite = RealPopup.Instance.texThumbnailsBlur[Index];
			// Half brightness and half alpha mark the entry as locked.
			imgGirl.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
    }

    public void OnClick()
    {
		if (AppData.RealLevel[Index] > 0)
		{
			RealGirlPanel.Instance.Show(Index);
		}
    }
}
