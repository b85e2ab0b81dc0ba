/*
 * Base class for modal popups with a one-shot pair of OK and Cancel callbacks and a short scale
 * pulse on the child named "Box". Show and Close both set time to duration, and Update counts it
 * down. Once time goes negative, the popup either settles at scale 1 or, if it was closed,
 * deactivates itself.
 */
using UnityEngine;

public class BasePopup : MonoBehaviour {
    public delegate void EventHandler();
    public event EventHandler OnOK;
    public event EventHandler OnCancel;

    public bool Visible { get { return show; } private set { } }

    protected Transform tm, box;

    protected const float duration = 0.1f;
    protected float time;
    protected bool show;

    protected virtual void Awake() {
        tm = transform;
        box = tm.Find("Box");

        if (box != null)
            box.localScale = Vector3.one * 0.01f;

        Vector3 pos = tm.localPosition;
        pos.x = 0;
        tm.localPosition = pos;
    }

    protected virtual void Start() {
        gameObject.SetActive(false);
    }

    protected virtual void Update() {
        if (time > 0) {
            // The scale rises from 1 to 1.1 and back again. With duration 0.1, at time 0.05 it is
            // 1 + sin(π/2)·0.1 = 1.1.
            box.localScale = Vector3.one * (1f + Mathf.Sin(Mathf.PI * time / duration) * duration);
            time -= Time.deltaTime;
            // An exact zero would leave both branches idle, so it is pushed to -1 to reach the
            // finishing step.
            if (time == 0) time = -1;
        } else if (time < 0) {
            if (show) {
                box.localScale = Vector3.one;
                time = 0;
            } else {
                gameObject.SetActive(false);
            }
        }
    }

    protected virtual void Close() {
        time = duration;
        show = false;
        OnOK = null;
        OnCancel = null;
    }

    public virtual void OnBtnOK() {
        // Close clears both events, so the handler is copied first. Calling it after Close lets it
        // reopen the popup with fresh handlers that will not be wiped.
        EventHandler handler = OnOK;
        Close();
        if (handler != null)
            handler();
    }

    public void OnBtnCancel() {
        EventHandler handler = OnCancel;
        Close();
        if (handler != null)
            handler();
    }

    protected virtual void OnBtnClose() {
        Close();
    }

    public virtual void Show() {
        time = duration;
        show = true;
        gameObject.SetActive(true);
    }
}
