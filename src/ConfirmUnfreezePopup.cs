using UnityEngine;

/// <summary>
/// Tells the frozen player how long until the freeze wears off. FreezeManager closes it when the
/// player thaws, or the player with its button.
/// </summary>
public class ConfirmUnfreezePopup : BasePopup
{
    public SpriteText m_Timer = null;

    protected override void StateActiveUpdate()
    {
        base.StateActiveUpdate();

        m_Timer.Text = FreezeManager.Instance.GetTimeRemaining();
    }

    // Also the handler of its button.
    public void ClosePopup()
    {
        Close(null);
    }
}

// The prefab FreezeManager shows (POPUP.FreezedPopup).
public class FreezedPopup : ConfirmUnfreezePopup
{
}
