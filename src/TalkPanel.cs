/*
 * Speech panel that slides up 50 units and fades in over half a second, and reverses on hide.
 * Show(string, bool) sets the text and the buttons before the base Show runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TalkPanel : BasePanel
{
    public static TalkPanel Instance {
        get;
        private set;
    }
    const float OFFSET_Y = -50f;
    const float DURATION = 0.5f;
    public Text txtTalk;
    public GameObject buttons;
    CanvasGroup group;
    float start;

    protected override void Awake ()
    {
        base.Awake ();
        Instance = this;
        group = GetComponent<CanvasGroup>();
    }

    protected override void Start ()
    {
        // base.Start is not called: the panel starts hidden, and its resting height is recorded in
        // start.
        Visible = false;
        gameObject.SetActive (false);
        State = eState.Start;
        // The baseline for both animations, read before either has moved the panel.
        start = tm.localPosition.y;
    }

    public void Show (string talk, bool showButtons = false)
    {
        txtTalk.text = talk;
        buttons.SetActive (showButtons);
        Show ();
    }

    protected override IEnumerator AnimShow ()
    {
        var pos = tm.localPosition;
        pos.y = start + OFFSET_Y;
        var alpha = group.alpha = 0f;
        var time = 0f;
        while (time < DURATION) {
            tm.localPosition = pos;
            yield return new WaitForFixedUpdate ();
            time += Time.fixedDeltaTime;
            // The sine eases out: at time 0.25, sin(π/4) ≈ 0.707, so y is about start − 14.6.
            pos.y = Mathf.Lerp (start + OFFSET_Y, start, Mathf.Sin (time / DURATION * Mathf.PI * 0.5f));
            group.alpha = time / DURATION;
        }
        EndShow ();
    }

    protected override IEnumerator AnimHide ()
    {
        var pos = tm.localPosition;
        pos.y = start;
        var time = 0f;
        while (time < DURATION) {
            tm.localPosition = pos;
            yield return new WaitForFixedUpdate ();
            time += Time.fixedDeltaTime;
            pos.y = Mathf.Lerp (start, start + OFFSET_Y, Mathf.Sin (time / DURATION * Mathf.PI * 0.5f));
            // Position eases out the same way, while alpha falls linearly to zero.
            group.alpha = 1f - time / DURATION;
        }
        EndHide ();
    }
}
