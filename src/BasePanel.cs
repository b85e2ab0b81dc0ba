/*
 * Base class for full-screen panels that slide vertically. Each panel starts inactive. Show and
 * Hide either switch it at once or run a coroutine that eases its local y between OFFSET_Y and 0
 * over DURATION seconds. The animated paths are split into Begin, coroutine and End steps that
 * subclasses can override. State moves from Showing to Show, or from Hiding to Hide. Visible turns
 * on in BeginShow but only turns off in EndHide.
 */
using UnityEngine;
using System.Collections;

public abstract class BasePanel : MonoBehaviour {
    public enum eState { Awake, Start, Init, Showing, Show, Hiding, Hide }

    protected const float OFFSET_Y = -1500f;
    protected const float DURATION = 0.2f;

    protected Transform tm;

    protected string title = "Title";

    public bool Visible { get; protected set; }
    public bool Loaded { get; protected set; }
    public string Title { get { return title; } }
    public eState State { get; protected set; }

    protected virtual void Awake() {
        tm = transform;
        Loaded = false;
        State = eState.Awake;
    }

    protected virtual void Start() {
        tm.localPosition = Vector3.zero;
        Visible = false;
        // Panels start centred but inactive, so nothing appears until Show is called.
        gameObject.SetActive(false);
        State = eState.Start;
    }

    protected virtual void Update() {
    }

    protected virtual void Init() {
        State = eState.Init;
    }

    public virtual void Show() {
        Show(false);
    }

    public void Show(bool immediately) {
        // The immediate branches never move the transform, so the panel keeps whatever y the last
        // animation left it at.
        if(immediately) {
            Visible = true;
            State = eState.Show;
            gameObject.SetActive(true);
        } else {
            // BeginShow has to activate the GameObject before StartCoroutine, because Unity cannot
            // start a coroutine on an inactive object.
            BeginShow();
            StartCoroutine(AnimShow());
        }
    }

    protected virtual void BeginShow() {
        Visible = true;
        State = eState.Showing;
        gameObject.SetActive(true);
    }

    protected virtual void EndShow() {
        State = eState.Show;
    }

    protected virtual IEnumerator AnimShow() {
        Vector3 pos = tm.localPosition;
        pos.y = OFFSET_Y;
        float time = 0;

        while(time < DURATION) {
            tm.localPosition = pos;
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            // Sine easing makes the slide fast at first and slow at the end. At time 0.1 the
            // factor is sin(π/4) ≈ 0.707, so y ≈ -1500 + 1061 = -439.
            pos.y = Mathf.Lerp(OFFSET_Y, 0, Mathf.Sin(time / DURATION * Mathf.PI * 0.5f));
        }

        // The loop exits once time reaches DURATION without applying the last computed y, so the
        // panel is snapped to exactly 0.
        pos.y = 0;
        tm.localPosition = pos;

        EndShow();
    }

    public virtual void Hide() {
        Hide(false);
    }

    public virtual void Hide(bool immediately) {
        if (immediately) {
            Visible = false;
            State = eState.Hide;
            gameObject.SetActive(false);
        } else {
            BeginHide();
            StartCoroutine(AnimHide());
        }
    }

    /// <summary>
    /// The object stays active while hiding so the AnimHide coroutine can keep running; EndHide
    /// deactivates it afterwards.
    /// </summary>
    protected virtual void BeginHide() {
        State = eState.Hiding;
    }

    protected virtual void EndHide() {
        Visible = false;
        State = eState.Hide;
        gameObject.SetActive(false);
    }

    protected virtual IEnumerator AnimHide() {
        Vector3 pos = tm.localPosition;
        pos.y = 0;
        float time = 0;

        while(time < DURATION) {
            tm.localPosition = pos;
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            pos.y = Mathf.Lerp(0, OFFSET_Y, Mathf.Sin(time / DURATION * Mathf.PI * 0.5f));
        }

        pos.y = OFFSET_Y;
        tm.localPosition = pos;

        EndHide();
    }
}
