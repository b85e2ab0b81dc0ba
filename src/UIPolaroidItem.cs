/*
 * A photo card with a name and star images; IsChecked reports the state of its Toggle, which Awake
 * fetches.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPolaroidItem : MonoBehaviour
{
    public Image imgPhoto;
    public Text txtName;
    public Image[] imgStars;

    private Toggle toggle;

    public bool IsChecked { get { return toggle.isOn; } }

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
    }

    public void UpdateData(Sprite photo, string name)
    {
        imgPhoto.overrideSprite = photo;
        txtName.text = name;
    }
}
