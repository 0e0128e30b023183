using UnityEngine;

/// <summary>
/// Asks whether the player is over 13. An answer is stored in ProgressionManager, then the popup
/// closes and calls the callbacks added with AddCallback.
/// </summary>
public class AgeGatePopup : BasePopup
{
    private Callback m_Callback = null;

    public void AddCallback(Callback i_Callback)
    {
        m_Callback += i_Callback;
    }

    public void ButtonOver13OnTap()
    {
        Answer(true);
    }

    public void ButtonUnder13OnTap()
    {
        Answer(false);
    }

    private void Answer(bool i_Over13)
    {
        ProgressionManager.Instance.AgeAsked = true;
        ProgressionManager.Instance.Over13 = i_Over13;
        Close(m_Callback);
    }
}
