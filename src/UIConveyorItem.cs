/*
 * One conveyor row: it places itself by slot, shows an item, fades near the top, then jumps to the
 * bottom, reports its item and takes the next one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIConveyorItem : MonoBehaviour
{
	public enum ePosition { Left, Right };
	
	public delegate void OnGift(int index);
	private OnGift onGift;

	public static int Count = 0;
    /// <summary>
    /// Shared by all rows and bumped on every Refresh, so it counts the items shown so far; a
    /// wrapping row takes this count modulo the item count.
    /// </summary>
    static int NextItem = 0;

	UIConveyor conveyor;
	public ePosition position;
	Image imgBar;

	public Image imgItem;
    public Text txtIndex;
	bool initialized = false;

	Transform tm;
	int index;
	int ItemIndex { get { return index; } }
	
	public void Init(int index, OnGift callback)
	{
		if(initialized == false)
		{
			tm = transform;
			conveyor = GetComponentInParent<UIConveyor>();
			imgBar = GetComponent<Image>();
			initialized = true;
		}
        
        Vector3 localPosition = tm.localPosition;

		// Rows stack downward from itemStart: slot 2 with height 170 and start 100 sits at -240.
		localPosition.y = index * -conveyor.itemHeight + conveyor.itemStart;
		tm.localPosition = localPosition;
		
		onGift = callback;

		// Left rows start on even items and right rows on odd ones: slot 2 gives item 4 or item 5.
		Refresh(position == ePosition.Left ? index * 2 : index * 2 + 1);
	}
	
	private void Refresh(int index)
	{
		this.index = index;
        NextItem++;

		imgItem.transform.localScale = Vector3.one;
		imgItem.overrideSprite = Resources.Load<Sprite>(
			string.Format("Sprites/Items/{0}", SA.GoogleDoc.API.GetValue<string>("Item", 1, (ItemIndex+1) * 2 + 1, 0)));
        txtIndex.text = (ItemIndex + 1).ToString();
		imgBar.color = Color.white;
		imgItem.gameObject.SetActive(AppData.ItemLevel[ItemIndex] > 0);
	}

	public void Move(float deltaTime)
	{
        Vector3 localPosition = tm.localPosition;

		localPosition.y += deltaTime;
		if(localPosition.y >= conveyor.disappearEnd)
		{
			// Drops by the full belt length so the row rejoins the bottom.
			localPosition.y -= conveyor.itemHeight * Count;
			if(AppData.ItemLevel[ItemIndex] > 0 && onGift != null)
				onGift(ItemIndex);
			Refresh(NextItem % AppData.ItemCount);
		}
		else if(localPosition.y >= conveyor.disappearStart)
		{
			// f runs from 1 to 0 across the band: with start 50, end 100 and y 75 it is 0.5, which
			// halves both alpha and icon size.
			float f = (conveyor.disappearEnd - localPosition.y) / conveyor.disappearLength;
			imgBar.color = new Color(1, 1, 1, f);
                
			Vector3 scale = imgItem.transform.localScale;
			scale = Vector3.one * f;
			imgItem.transform.localScale = scale;

		}
		
		tm.localPosition = localPosition;
	}
}
