/*
 * A popup singleton that runs Init and Show on every item, both when it opens and on each tab
 * change. OnBtnTab sets CurrentTab before the refresh, so any item that reads it during Init sees
 * the new tab.
 */
using UnityEngine;

/// <summary>
/// The 32 real girls in four tabs of 8 tiles.
/// </summary>
public class RealPopup : BasePopup
{
	public static RealPopup Instance { get; private set; }

	public Sprite[] texReals;
	public Sprite[] texThumbnails;
	public Sprite[] texThumbnailsBlur;
	public UIRealItem[] items;

	public int CurrentTab { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void Show()
	{
		base.Show();
		RefreshItems();
	}

	public void OnBtnTab(int tab)
	{
		CurrentTab = tab;
		RefreshItems();
	}

	public void RefreshItems()
	{
		for (int i = 0; i < items.Length; i++)
		{
			items[i].Init(i);
			items[i].Show();
		}
	}
}
