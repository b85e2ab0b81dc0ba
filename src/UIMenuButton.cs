/*
 * A menu button whose index picks the panel it opens; New toggles its marker.
 */
using UnityEngine;

public class UIMenuButton : MonoBehaviour
{
    public GameObject imgNew;
    public int index;

    public void New(bool active = true)
    {
        imgNew.SetActive(active);
    }

    public void OnClick()
    {
        switch (index)
        {
        case 0:
            GamePanel.Instance.Show(SkillPanel.Instance);
            break;

        case 1:
            // The gift panel stays closed until the first item has a level or its price is
            // affordable.
            if (AppData.ItemLevel[0] == 0 && AppData.DatePoint < DataManager.Item.Price(0))
                UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("gift_level_not_reach"));
            else
                GamePanel.Instance.Show(GiftPanel.Instance);
            break;

        case 2:
            // Requires Level + 1 of at least LEVEL_LIMIT_ROMANCE, the same limit shown in the message.
            if (AppData.Level + 1 >= AppData.LEVEL_LIMIT_ROMANCE)
            {
                // Opening the panel clears this button's new marker.
                imgNew.SetActive(false);
                GamePanel.Instance.Show(ProposalPanel.Instance);
            }
            else
            {
                UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("romance_level_not_reach"), AppData.LEVEL_LIMIT_ROMANCE));
            }
            break;

        case 3:
            GamePanel.Instance.Show(ShopPanel.Instance);
            break;

        case 4:
            GamePanel.Instance.Show(SpecPanel.Instance);
            break;
        }
    }
}
