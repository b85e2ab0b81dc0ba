/*
 * An options-menu row. UpdateData fills the localized name and the menu_desc text from the menu
 * key, loads the icon from the UI atlas and stores a callback. Click invokes that callback with
 * the row's Index.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOptionListItem : UIListItem
{
    public delegate void OnOptionHandler(int index);

    public Image imgBackground;
    public Image imgIcon;
    public Text txtName;
    public Text txtDesc;
    public GameObject imgOff;
    public GameObject imgNew;

    private OnOptionHandler onOptionHandler;

    public void UpdateData(int index, string menu, OnOptionHandler callback)
    {
        base.UpdateData(index);

        txtName.text = GoogleDocsLocalization.Instance.Get(menu);
        txtDesc.text = GoogleDocsLocalization.Instance.Get(menu + "_desc");
        // The coupon entry uses the community icon; its texts were read before this swap, so they
        // keep the coupon key.
        if (menu == "coupon")
            menu = "community";

        imgIcon.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", string.Format("icon_{0}", menu));
        imgIcon.SetNativeSize();

        imgOff.SetActive(false);

        onOptionHandler = callback;
    }

    public void Click()
    {
        if (onOptionHandler != null)
            onOptionHandler(Index);
    }
}
