using UnityEngine;

/// <summary>
/// Shows and hides the loading popup while a purchase is pending.
/// </summary>
public static class WaitPopup
{
    private static BasePopup s_Popup;

    public static void ShowWaitingPopup()
    {
        PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.LoadingPopup, (BasePopup i_Popup) => { s_Popup = i_Popup; });
    }

    /// <summary>
    /// Does nothing when no loading popup is shown.
    /// </summary>
    public static void HideWaitingPopup()
    {
        if (s_Popup != null)
        {
            PopupManager.Instance.HidePopup(s_Popup);
            s_Popup = null;
        }
    }
}
