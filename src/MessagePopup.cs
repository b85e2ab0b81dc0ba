/*
 * Singleton message popup. The static Show overloads forward to the instance registered in Awake.
 * That instance sets the text, shows or hides the cancel button, adds the given callbacks to the
 * base OK and Cancel events, and then opens.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MessagePopup : BasePopup {
    // 버튼 스타일
    public enum eButtonStyle { OK, OKCancel }

    // 변수
    public static MessagePopup Instance { get; private set; }

    public Text txtOK, txtCancel, txtMessage, txtTitle;
    public GameObject btnCancel;
    
    // 메소드

    protected override void Awake() {
        base.Awake();
        Instance = this;
    }
    
    public static void Show(string message) {
        // Awake must have run first, since Instance stays null until then.
        Instance.ShowMessage(message, eButtonStyle.OK, null, null);
    }

    public static void Show(string message, BasePopup.EventHandler onOK) {
        Instance.ShowMessage(message, eButtonStyle.OK, onOK, null);
    }

    public static void Show(string message, eButtonStyle style, BasePopup.EventHandler onOK, BasePopup.EventHandler onCancel) {
        Instance.ShowMessage(message, style, onOK, onCancel);
    }

    private void ShowMessage(string message, eButtonStyle style, BasePopup.EventHandler onOK, BasePopup.EventHandler onCancel) {
        // 이벤트 핸들러 등록
        if(onOK != null) OnOK += onOK;
        if(onCancel != null) OnCancel += onCancel;

        // 취소버튼 표시여부
        switch(style) {
            case eButtonStyle.OK:
                btnCancel.SetActive(false);
                break;
            case eButtonStyle.OKCancel:
                btnCancel.SetActive(true);
                break;
        }

        txtMessage.text = message;

        Show();
    }

    protected override void OnBtnClose() {
        // Closing the popup counts as Cancel, so OnCancel callbacks run here as well.
        OnBtnCancel();
    }
}
