/*
 * Shows a reveal card for one real girl's data. Show(index) fetches the data from GirlManager,
 * fills the name, a two-line effect text and a sprite chosen by the data's image index, and hides
 * the bottom ad. The coroutines then slide and fade the card in and out. Each run of the show
 * animation adds a ticket, the Go and camera buttons appear only after that animation ends, and
 * the bottom ad returns once hiding finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SpecGetPanel : BasePanel
{
	public static SpecGetPanel Instance { get; private set; }

	public Image[] imgEffect;
	public Text txtName;
	public Text txtDesc;
    public GameObject btnGo;
    public GameObject btnCamera;

    private const float START_SIZE = 1.1f;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    public void Show(int index)
    {
        // The buttons are hidden right after Show and turned on again only at the end of AnimShow,
        // so they cannot be used mid-animation.
        Show();

        btnGo.SetActive(false);
        btnCamera.SetActive(false);

        RealGirlData data = GirlManager.Instance.GetRealGirl(index);

        txtName.text = data.Name;
        // The effect X and effect Y descriptions go on separate lines.
        txtDesc.text = string.Format("{0}\n{1}", data.EffectXDesc, data.EffectYDesc);
        // The picture comes from SpecPanel's sprite list at the data's ImageIndex, not at the
        // index passed in.
        imgEffect[3].overrideSprite = SpecPanel.Instance.spriteSpec[data.ImageIndex];

        AdsManager.Instance.HideBottom();
    }

    protected override IEnumerator AnimShow()
	{
        AppData.Ticket++;

        SoundManager.Instance.Play("date_change");

        StartCoroutine(AnimSlide(imgEffect[0], true, true));
        StartCoroutine(AnimSlide(imgEffect[1], false, true));
        StartCoroutine(AnimScaleFade(imgEffect[2], true));
        StartCoroutine(AnimScaleFade(imgEffect[3], true, 0.5f));
        StartCoroutine(AnimScaleFade(txtName, true, 0.3f));
        // Awaits only the description fade, which is the last to start at 0.6 s. The other tweens
        // run on their own.
        yield return StartCoroutine(AnimScaleFade(txtDesc, true, 0.6f));

        btnGo.SetActive(true);
        btnCamera.SetActive(true);

        EndShow();
    }

    protected override IEnumerator AnimHide()
    {
        StartCoroutine(AnimSlide(imgEffect[0], true, false));
        StartCoroutine(AnimSlide(imgEffect[1], false, false));
        StartCoroutine(AnimScaleFade(imgEffect[3], false, 0.3f));
        StartCoroutine(AnimScaleFade(txtName, false));
        // The description waits one DURATION, so it starts fading just as the name's immediate
        // fade ends.
        StartCoroutine(AnimScaleFade(txtDesc, false, DURATION));
        // The 0.75 s fade of imgEffect[2] is the only one awaited before EndHide and the return of
        // the bottom ad.
        yield return StartCoroutine(AnimScaleFade(imgEffect[2], false, 0.75f));

        EndHide();
        AdsManager.Instance.ShowBottom();
    }

    /// <summary>
    /// Unlike the other panels' versions, this tween scales relative to the object's current
    /// localScale and restores that scale at the end. A fade in starts at 1.1 times that scale with
    /// alpha 0 and reaches the base scale with alpha 1; a fade out goes the other way.
    /// </summary>
    IEnumerator AnimScaleFade(Graphic img, bool fade, float delay = 0)
    {
        Color color = img.color;
        color.a = fade ? 0.0f : 1.0f;

        img.color = color;

        Transform tm = img.transform;

        Vector3 scale = tm.localScale;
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
    /// A one-second sine ease-out along x between 0 and ±1000. A left image enters from -1000 and
    /// leaves towards 1000, and a leaving image is deactivated.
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
    /// A text pop: from scale 1.5 and transparent white to full size over 0.75 s, a one-second
    /// hold, then back to 1.5 while fading out over 0.7 s, after which the object is deactivated.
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
        // Both buttons are hidden before the hide animation so they cannot be pressed twice.
        btnGo.SetActive(false);
        btnCamera.SetActive(false);
        Hide();
    }
}
