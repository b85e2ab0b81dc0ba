/*
 * Popup that previews a texture. On OK it shares the localized title, a description and the market
 * URL together with the saved screenshot, then counts the share toward a quest.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using SoldeFen;

public class SharePopup : BasePopup {
    public enum ePlace { Main, Rebirth, Real }

    public static SharePopup Instance { get; private set; }

    public RawImage image;

    Texture2D tex;
    string desc;
    ePlace place;

    protected override void Awake() {
        base.Awake();
        Instance = this;
    }

    public void Show(Texture2D texture, string desc, ePlace place) {
        base.Show();
        image.texture = texture;
        tex = texture;
        this.desc = desc;
        this.place = place;
    }

    /// <summary>
    /// This override does not call the base OnBtnOK, so pressing OK neither closes the popup nor
    /// fires OnOK handlers.
    /// </summary>
    public override void OnBtnOK() {
        // The shared text is "[title]", the description and the market URL, on three lines.
        NativeShare.Instance.ShareWithImage(string.Format("[{0}]\n{1}\n{2}",
            GoogleDocsLocalization.Instance.Get("title"), desc, AppData.MarketURL), NativeShare.Instance.ScreenshotPath, AppData.MarketURL, string.Empty);

        AppData.Share++;
        // The share count goes up on every OK press. Both quest markers are lit whenever CheckNew
        // for the SHARE quest returns true.
        if (QuestPanel.Instance.CheckNew(UIQuestListItem.SHARE, AppData.Share)) {
            GamePanel.Instance.imgQuestNew[0].SetActive(true);
            GamePanel.Instance.imgQuestNew[1].SetActive(true);
        }

		IgaworksManager.FirstTimeExperience ("Share", "Share");
		IgaworksManager.Retention ("Share", "Share");
    }
}
