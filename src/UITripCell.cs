using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the 5x5 trip grid; value is the item hidden under it, -1 for an empty cell.
/// </summary>
public class UITripCell : MonoBehaviour
{
	public Button button;
	public Image imgItem;

	int value;

	public void Init(int item)
	{
		value = item;
		button.interactable = true;
		imgItem.gameObject.SetActive(false);
	}

	public void OnClick()
	{
		// A cell opens once.
		if (!button.interactable)
			return;

		button.interactable = false;
		if (value >= 0)
		{
			imgItem.overrideSprite = AppData.ItemImage[value];
			imgItem.gameObject.SetActive(true);
		}
		SoundManager.Instance.Play(value >= 0 ? "puzzle_good" : "puzzle_error");

		TripPanel.Instance.Open(value);
	}
}
