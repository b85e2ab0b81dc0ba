/*
 * Shows a notice image downloaded from a URL, with an optional link button whose page opens when
 * OK is pressed. Both the URL and the link are picked for the current language.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using MovementEffects;
using System.Collections.Generic;

public class NoticePopup : BasePopup {
    public static NoticePopup Instance { get; private set; }

    public RawImage image;
    public GameObject btnLink;

    Texture2D tex;
    string link;

    protected override void Awake() {
        base.Awake();
        Instance = this;
    }

    public void Show(string[] url, string[] link) {
        image.texture = null;

        int i = GoogleDocsLocalization.Instance.CurrentLanguage;
        // Falls back to entry 0 when the language index is past the end of the array or its entry
        // is empty.
        if (i >= link.Length || link[i].Length == 0) i = 0;
        this.link = link[i];
        btnLink.SetActive(this.link.Length > 0);

        i = GoogleDocsLocalization.Instance.CurrentLanguage;
        if (i >= url.Length || url[i].Length == 0) i = 0;
        // The popup opens only if a URL was found; the image appears later, once the download
        // completes.
        if (url[i].Length > 0) {
            Timing.RunCoroutine(AnimLoading(url[i]));
            base.Show();
        }
    }

    IEnumerator<float> AnimLoading(string url) {
        WWW www = new WWW(url);
        yield return Timing.WaitUntilDone(www);
        image.texture = www.texture;
    }

    public override void OnBtnOK() {
        base.OnBtnOK();
        Application.OpenURL(link);
    }
}
