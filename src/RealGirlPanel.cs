/*
 * Shows a reveal card for one real girl. Show(index) fills the name, bonus text and picture and
 * sets the on/off toggle from the stored state; the slide and scale-fade coroutines then play the
 * card in and out. Each run of the show animation adds one ticket. OnToggle spawns or removes the
 * girl only when the stored on/off state changes, then records the new state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RealGirlPanel : BasePanel
{
	public static RealGirlPanel Instance { get; private set; }

	public Image[] imgEffect;
	public Text txtName;
	public Text txtDesc;
	public GameObject btnGo;

    public Toggle btnOn;
    public Toggle btnOff;

    /// <summary>
    /// Girl index used by the toggle handler. It is set at the start of Show(int) and kept until
    /// the next call.
    /// </summary>
    public int Index { get; private set; }

    private const float START_SIZE = 1.1f;

	protected override void Awake()
	{
		base.Awake();

		Instance = this;
	}

    public void Show(int index)
    {
        Index = index;

		Show();

        btnGo.SetActive(false);

        // Names and bonus texts are shared by blocks of eight indices: index 17 gives 17/8 =
        // 2.125, floored to 2, which reads key "real_name_02".
        txtName.text = GoogleDocsLocalization.Instance.Get("real_name_" + Mathf.FloorToInt((float)index / 8).ToString("00"));
        txtDesc.text = GoogleDocsLocalization.Instance.Format("real_girl_bonus_" + Mathf.FloorToInt((float)index / 8).ToString("00"), AppData.RealLevel[Index]);

        imgEffect[3].overrideSprite = RealPopup.Instance.texReals[index];

        // Only a stored 1 turns the On toggle on; every other value selects Off.
        if (AppData.RealShow[Index] == 1)
        {
            btnOn.isOn = true;
        }
        else
        {
            btnOff.isOn = true;
        }
    }

    protected override IEnumerator AnimShow()
	{
        // Each run of the show animation adds one ticket.
        AppData.Ticket++;

        SoundManager.Instance.Play("date_change");

        StartCoroutine(AnimSlide(imgEffect[0], true, true));
        StartCoroutine(AnimSlide(imgEffect[1], false, true));
        StartCoroutine(AnimScaleFade(imgEffect[2], true));
        StartCoroutine(AnimScaleFade(imgEffect[3], true, 0.5f));
        StartCoroutine(AnimScaleFade(txtName, true, 0.3f));
        // Waits only on the description fade, which starts last at 0.6 s. The slides and the other
        // fades are not awaited, and the Go button appears when this fade ends.
        yield return StartCoroutine(AnimScaleFade(txtDesc, true, 0.6f));

        btnGo.SetActive(true);

        EndShow();
	}

	protected override IEnumerator AnimHide()
	{
        StartCoroutine(AnimSlide(imgEffect[0], true, false));
        StartCoroutine(AnimSlide(imgEffect[1], false, false));
        StartCoroutine(AnimScaleFade(imgEffect[3], false, 0.3f));
        StartCoroutine(AnimScaleFade(txtName, false));
        StartCoroutine(AnimScaleFade(txtDesc, false, DURATION));
        yield return StartCoroutine(AnimScaleFade(imgEffect[2], false, 0.75f));

        EndHide();
    }

    /// <summary>
    /// A fade in moves alpha from 0 to 1 and scale from 1.1 to 1; a fade out moves alpha from 1 to
    /// 0 and scale from 1 to 1.1. Halfway through a fade in, alpha is 0.5 and scale is 1.05. Lerp
    /// clamps its factor, so the last step lands on the end values, and scale is then set back to
    /// one.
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
	/// Slides along x with a sine ease-out over one second. Entering starts at -1000 when left is
	/// true (1000 otherwise) and ends at 0. Leaving ends on the opposite side, so a left image
	/// enters from the left and exits to the right. Halfway in from the left, sin(pi/4) is about
	/// 0.707, which puts x near -293. A leaving image is deactivated at the end.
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
	/// Pops the text in from scale 1.5 while its white alpha rises on a sine curve over 0.75 s. It
	/// holds for one second, then grows back to 1.5 while fading out over 0.7 s, and finally
	/// deactivates the object.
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
        btnGo.SetActive(false);
        Hide();

        RealPopup.Instance.RefreshItems();
    }

    /// <summary>
    /// Acts only on a real change: going from 0 to on adds the girl, and going from 1 to off
    /// removes her. Repeating the stored state does nothing except rewrite it.
    /// </summary>
    public void OnToggle(bool isOn)
    {
        int preIsShow = AppData.RealShow[Index];

        if (preIsShow == 0 && isOn)
        {
            GirlManager.Instance.NewRealGirl(Index);
        }
        else if (preIsShow == 1 && !isOn)
        {
            GirlManager.Instance.RemoveRealGirl(Index);
        }

        AppData.RealShow[Index] = isOn ? 1 : 0;
    }
}
