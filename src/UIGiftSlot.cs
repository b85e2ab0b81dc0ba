/*
 * Lays out fifteen gift icons in a zigzag on one side of the screen, two per step, each refreshed
 * with an item index; Refresh destroys them and runs Start again.
 */
using UnityEngine;

public class UIGiftSlot : MonoBehaviour
{
    public Transform prefab;
    public bool isLeft;
    public RectTransform rtmHolder;

    private RectTransform rtm;
    private static Vector2 Gap = new Vector2(63, 25);

    private UIGift[] gift = new UIGift[15];

    private void Awake()
    {
        rtm = transform as RectTransform;
    }

    private void Start()
    {
        for (int k = 0; k < 15; k++)
        {
            // Indexes go four per step, two per side; e.g. on the left, k 0,1 give 0,1 and k 2,3
            // give 4,5, and the right side adds 2. An index past ItemCount is pulled back by one.
            int i = k / 2 * 4 + k % 2 + (isLeft ? 0 : 2);
            if (i >= AppData.ItemCount)
                i--;

            RectTransform rtm = Instantiate(prefab) as RectTransform;
            rtm.SetParent(this.rtm);
            rtm.localScale = Vector3.one;

            rtm.anchoredPosition = new Vector2(isLeft ? -5 - k / 2 * Gap.x : 65 + k / 2 * Gap.x, (k % 2 == 0 ? 0 : 150) + k / 2 * Gap.y);

            gift[k] = rtm.GetComponent<UIGift>();
            gift[k].Refresh(i);
        }

        // Moving the holder to the last sibling draws it over the newly instantiated icons.
        rtmHolder.SetAsLastSibling();
    }

    public void Refresh()
    {
        foreach (var item in gift)
            if (item != null)
                Destroy(item.gameObject);

        Start();
    }
}
