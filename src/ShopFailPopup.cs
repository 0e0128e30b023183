/*
 * Shop failure popup that becomes active on its first intro update; tapping cancel starts the out
 * state, whose entry destroys the GameObject.
 */
using UnityEngine;

public class ShopFailPopup : BasePopup
{
    protected override void StateIntroUpdate()
    {
        base.StateIntroUpdate();

        m_ScreenStateMachine.SetState((int)STATE.ACTIVE);
    }

    protected override void StateOutEnter()
    {
        base.StateOutEnter();

        Destroy(gameObject);
    }

    public void ButtonCancelOnTap()
    {
        m_ScreenStateMachine.SetState((int)STATE.OUT);
    } 
}
