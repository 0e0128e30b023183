/*
 * Loading popup that switches to the active state on its first intro update and destroys its own
 * GameObject once the out state is entered.
 */
using UnityEngine;

public class LoadingPopup : BasePopup 
{
    public static string m_CLOSE_LOADING_POPUP = "m_CLOSE_LOADING_POPUP";

	protected override void StateIntroUpdate()
    {
        base.StateIntroUpdate();

        m_ScreenStateMachine.SetState((int) STATE.ACTIVE);
    }

    protected override void StateOutEnter()
    {
        base.StateOutEnter();

        Destroy(gameObject);
    }

    private void ClosePopup()
    {
        m_ScreenStateMachine.SetState((int) STATE.OUT);
    }
}
