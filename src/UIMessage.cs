/*
 * Shows one toast message at a time with a half-second fade-in, a wait of duration seconds and a
 * half-second fade-out. Show replaces the text at once. Depending on state, it starts the fade,
 * restarts the wait or turns a fade-out back into a fade-in. The phases share animTime, so
 * changing state mid-phase carries over the elapsed time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMessage : MonoBehaviour
{
    private enum eState
    {
        Idle,
        FadeIn,
        Wait,
        FadeOut,
    }

    public static UIMessage Instance { get; private set; }

    public CanvasGroup canvas;
    public Text txtMessage;

    private bool animMessage;
    private eState state;
    private Queue<string> qMessage = new Queue<string>();

    private float duration = 3f;
    private float animTime;

    private void Awake()
    {
        Instance = this;
        canvas.alpha = 0;

        // Zeroing x centres the message horizontally.
        Vector3 pos = transform.localPosition;
        pos.x = 0;
        transform.localPosition = pos;
    }

    public void Show(string message, float duration = 3f)
    {
        txtMessage.text = message;
        this.duration = duration;

        switch (state)
        {
        case eState.Idle:
            StartCoroutine(AnimMessage(true));
            break;

        case eState.FadeIn:
            break;

        // Resetting animTime restarts the wait with the new duration.
        case eState.Wait:
            animTime = 0;
            break;

        // The running coroutine keeps its animTime but now computes fade-in alpha, and when it
        // finishes it moves on to AnimWait.
        case eState.FadeOut:
            state = eState.FadeIn;
            break;
        }
    }

    public void ShowLocalizedText(string key, float duration = 3f)
    {
        Show(GoogleDocsLocalization.Instance.Get(key), duration);
    }

    private IEnumerator AnimMessage(bool isIn)
    {
        state = isIn ? eState.FadeIn : eState.FadeOut;
        animTime = 0;

        float duration = 0.5f;
        while (animTime < duration)
        {
            yield return new WaitForFixedUpdate();

            animTime += Time.fixedDeltaTime;
            // e.g. 0.25 s into a fade-in gives alpha 0.5, and 0.25 s into a fade-out also gives
            // 0.5.
            canvas.alpha = state == eState.FadeIn ? animTime / duration : 1 - animTime / duration;
        }

        // state is checked again here because Show may have changed it during the fade.
        if (state == eState.FadeIn)
        {
            StartCoroutine(AnimWait());
        }
        else
        {
            state = eState.Idle;
        }
    }

    private IEnumerator AnimWait()
    {
        state = eState.Wait;
        animTime = 0;

        while (animTime < duration)
        {
            yield return new WaitForFixedUpdate();

            animTime += Time.fixedDeltaTime;
        }

        StartCoroutine(AnimMessage(false));
    }
}
