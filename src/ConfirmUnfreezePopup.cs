using UnityEngine;

/// <summary>
/// Tells the frozen player how long until the freeze wears off. FreezeManager closes it when the
/// player thaws, or the player with its button, which uses an unfreeze when one is held.
/// </summary>
public class ConfirmUnfreezePopup : BasePopup
{
    public SpriteText m_Timer = null;

    protected override void StateActiveUpdate()
    {
        base.StateActiveUpdate();

        m_Timer.Text = FreezeManager.Instance.GetTimeRemaining();
    }

    public void ClosePopup()
    {
        Close(null);
    }

    // The handler of its button: spends an unfreeze when one is held and thaws the player.
    public void UnfreezeOnClick()
    {
        if (ProgressionManager.Instance.UseUnfreeze())
        {
            FreezeManager.Instance.RemoveAllFreeze();
        }
        ClosePopup();
    }
}

// The prefab FreezeManager shows (POPUP.FreezedPopup).
public class FreezedPopup : ConfirmUnfreezePopup
{
}
