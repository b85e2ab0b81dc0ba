/*
 * Shows an exit confirmation popup and reports its show, cancel and OK events to IgaworksManager;
 * confirming ends the session and quits the application.
 */
using UnityEngine;

public class ExitPopup : BasePopup
{
    #region Singleton
    public static ExitPopup Instance { get; private set; }
    protected override void Awake()
    {
        base.Awake();
        // Each Awake overwrites Instance, so it points at the last popup awakened.
        Instance = this;
    }
    #endregion Singleton

    public override void Show()
    {
        base.Show();
        IgaworksManager.Retention("Exit", "Show");
        IgaworksManager.FirstTimeExperience("Exit", "Show");
    }

    protected override void Close()
    {
        IgaworksManager.Retention("Exit", "Cancel");
        IgaworksManager.FirstTimeExperience("Exit", "Cancel");
        base.Close();
    }

    public override void OnBtnOK()
    {
        // The session ends before the OK events are reported and before the quit.
        IgaworksManager.EndSession();
        IgaworksManager.Retention("Exit", "Ok");
        IgaworksManager.FirstTimeExperience("Exit", "Ok");
        base.OnBtnOK();
        Application.Quit();
    }
}
