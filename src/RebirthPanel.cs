/*
 * Plays the rebirth card. Show picks a random man's name that differs from the last one, writes it
 * into the first description line and hides the bottom banner ad. AnimShow then slides and fades
 * the card in with staggered text before enabling the Go and camera buttons, and each run adds one
 * ticket. OnBtnGo hides the card and posts a success message. AnimHide plays the parts out in a
 * staggered order and restores the bottom ad once hiding is finished. Awake loads the name and
 * description counts that Show draws from.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RebirthPanel : BasePanel
{
	public static RebirthPanel Instance { get; private set; }

	public Image[] imgEffect;
	public Text txtName;
	public Text[] txtDesc;
	public GameObject btnGo;
    public GameObject btnCamera;
    public CanvasGroup profile;

    private const float START_SIZE = 1.1f;

    private int lastDesc = -1;

    protected override void Awake()
	{
		base.Awake();

		Instance = this;

        // Both counts come from the Common sheet of the spreadsheet config. They are stored on
        // AppData before any Show draws a name.
        AppData.ManCount = SA.GoogleDoc.API.GetValue<int>("Common", 9, 3);
        AppData.ManDescCount = SA.GoogleDoc.API.GetValue<int>("Common", 10, 3);

    }

    public override void Show()
    {
        base.Show();

        btnGo.SetActive(false);
        btnCamera.SetActive(false);

        int rand;

        // Random.Range with ints excludes the upper bound, so picks run from 0 to ManCount-1.
        // Redrawing until the pick differs from ManName stops the same name from showing twice in
        // a row, which relies on ManCount leaving another value to pick.
        do
        {
            rand = Random.Range(0, AppData.ManCount);

        } while (rand == AppData.ManName);

        AppData.ManName = rand;
        
        // The key is padded to two digits, e.g. name 5 reads "man_name_05".
        txtDesc[0].text = GoogleDocsLocalization.Instance.Get("man_name_" + AppData.ManName.ToString("00"));

        AdsManager.Instance.HideBottom();
        // Lets the first skill cell pick up the new name.
        SkillPanel.Instance.UpdateName();

    }

    protected override IEnumerator AnimShow()
	{
        AppData.Ticket++;

        SoundManager.Instance.Play("date_change");

        StartCoroutine(AnimSlide(imgEffect[0], true, true));
        StartCoroutine(AnimSlide(imgEffect[1], false, true));
        StartCoroutine(AnimScaleFade(imgEffect[2], true));
        StartCoroutine(AnimScaleFade(imgEffect[3], true, 0.1f));
        StartCoroutine(AnimScaleFade(imgEffect[4], true));
        StartCoroutine(AnimScaleFadeCanvas(profile, true, 0.5f));
        for (int i = 0; i < txtDesc.Length; i++)
        {
            StartCoroutine(AnimScaleFade(txtDesc[i], true, 0.5f + (0.1f * i)));
        }
        // Waits on the name fade (0.3 s delay), so later description lines and the slides may
        // still be animating when the buttons appear and EndShow runs.
        yield return StartCoroutine(AnimScaleFade(txtName, true, 0.3f));
        
        btnGo.SetActive(true);
        btnCamera.SetActive(true);
        
        EndShow();

    }

    protected override IEnumerator AnimHide()
	{
        StartCoroutine(AnimSlide(imgEffect[0], true, false));
        StartCoroutine(AnimSlide(imgEffect[1], false, false));
        StartCoroutine(AnimScaleFadeCanvas(profile, false, 0.3f));
        StartCoroutine(AnimScaleFade(txtName, false));
        // On hide, the lines leave from 0.1 s onwards, 0.1 s apart. The images follow at 0.35,
        // 0.45 and 0.75 s.
        for (int i = 0; i < txtDesc.Length; i++)
        {
            StartCoroutine(AnimScaleFade(txtDesc[i], false, (0.1f + (0.1f * i))));
        }
        StartCoroutine(AnimScaleFade(imgEffect[4], false, 0.45f));
        StartCoroutine(AnimScaleFade(imgEffect[3], false, 0.35f));
        // The 0.75 s fade of imgEffect[2] is the only one awaited before EndHide.
        yield return StartCoroutine(AnimScaleFade(imgEffect[2], false, 0.75f));

        EndHide();
        // The bottom ad comes back only after hiding completes, matching the HideBottom call in
        // Show.
        AdsManager.Instance.ShowBottom();
    }

    /// <summary>
    /// Like the version in RealGirlPanel, this scales around a base of one and restores it at the
    /// end, so a tween that overlaps another leaves no scaled object behind.
    /// </summary>
    IEnumerator AnimScaleFade(Graphic img, bool fade, float delay = 0)
    {
        Color color = img.color;
        color.a = fade ? 0.0f : 1.0f;

        img.color = color;

        Transform tm = img.transform;

        Vector3 scale = Vector3.one;
        tm.localScale = scale * (fade ? START_SIZE : 1.0f);

        yield return new WaitForSeconds(delay);

        float time = 0.0f;
        float duration = DURATION;

        img.color = color;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;

            color.a = Mathf.Lerp(fade ? 0.0f : 1.0f, fade ? 1.0f : 0.0f, time / duration);
            tm.localScale = scale * Mathf.Lerp(fade ? START_SIZE : 1.0f, fade ? 1.0f : START_SIZE, time / duration);
            img.color = color;
        }

        tm.localScale = scale;
    }

    /// <summary>
    /// The same tween as AnimScaleFade, but on a CanvasGroup, so the alpha applies to the whole
    /// profile block and its children at once.
    /// </summary>
    IEnumerator AnimScaleFadeCanvas(CanvasGroup img, bool fade, float delay = 0)
    {
        img.alpha = fade ? 0.0f : 1.0f;

        Transform tm = img.transform;

        Vector3 scale = Vector3.one;
        tm.localScale = scale * (fade ? START_SIZE : 1.0f);

        yield return new WaitForSeconds(delay);

        float time = 0.0f;
        float duration = DURATION;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;

            img.alpha = Mathf.Lerp(fade ? 0.0f : 1.0f, fade ? 1.0f : 0.0f, time / duration);
            tm.localScale = scale * Mathf.Lerp(fade ? START_SIZE : 1.0f, fade ? 1.0f : START_SIZE, time / duration);
        }

        tm.localScale = scale;
    }

    /// <summary>
    /// Slides in from, or out to, ±1000 on x with a one-second sine ease-out. A left image enters
    /// from the left and exits to the right, and a leaving image is deactivated.
    /// </summary>
    IEnumerator AnimSlide(Image img, bool left, bool isIn)
    {
        float time = 0.0f;
        float duration = 1.0f;

        img.gameObject.SetActive(true);

        Vector3 pos = img.transform.localPosition;
        pos.x = isIn ? (left ? -1000f : 1000f) : 0.0f;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;

            if (isIn)
                pos.x = Mathf.Lerp(left ? -1000f : 1000f, 0, Mathf.Sin((time / duration) * Mathf.PI * 0.5f));
            else
                pos.x = Mathf.Lerp(0, left ? 1000f : -1000f, Mathf.Sin((time / duration) * Mathf.PI * 0.5f));

            img.transform.localPosition = pos;
        }

        if (!isIn)
        {
            img.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A two-phase pop for text. It shrinks from 1.5 while fading in over 0.75 s, holds for one
    /// second, then grows and fades out over 0.7 s before deactivating.
    /// </summary>
    IEnumerator AnimEffect4(Text txt)
    {
        float time = 0.0f;
        float duration = 0.75f;

        txt.gameObject.SetActive(true);
        txt.transform.localScale = Vector3.one;

        Color color = Color.white;
        color.a = 0.0f;
        txt.color = color;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;

            txt.transform.localScale = Vector3.one * Mathf.Lerp(1.5f, 1.0f, Mathf.Sin((time / duration) * Mathf.PI * 0.5f));
            color.a = Mathf.Sin((time / duration) * Mathf.PI * 0.5f);

            txt.color = color;
        }

        yield return new WaitForSeconds(1.0f);

        time = 0.0f;
        duration = 0.7f;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;

            txt.transform.localScale = Vector3.one * Mathf.Lerp(1.0f, 1.5f, Mathf.Sin((time / duration) * Mathf.PI * 0.5f));
            color.a = 1.0f - Mathf.Sin((time / duration) * Mathf.PI * 0.5f);

            txt.color = color;
        }

        txt.gameObject.SetActive(false);
    }

    public void OnBtnGo()
	{
		// Both buttons are hidden first so they cannot be pressed again while the hide animation
		// runs.
		btnGo.SetActive(false);
        btnCamera.SetActive(false);

		Hide();

        UIMessage.Instance.ShowLocalizedText("rebirth_success", 4);
    }
}
