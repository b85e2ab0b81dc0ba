using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item to find on the trip grid; count is the number of cells it covers (4 for the first
/// item, 3 for the second, as TripPanel.GenerateMap places them).
/// </summary>
public class UITripItem : MonoBehaviour
{
	public int count;
	public Image imgItem;
	public Text txtCount;

	public int Index { get; private set; }
	public bool Clear { get { return found >= count; } }

	int found;

	public void Init(int index)
	{
		Index = index;
		found = 0;
		imgItem.overrideSprite = AppData.ItemImage[index];
		txtCount.text = string.Format("{0}/{1}", found, count);
	}

	public void Open()
	{
		found++;
		txtCount.text = string.Format("{0}/{1}", found, count);
	}
}
