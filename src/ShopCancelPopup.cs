/*
 * Shop cancel popup that goes straight from intro to active; the cancel button moves it to the out
 * state, where it destroys itself.
 */
using UnityEngine;

public class ShopCancelPopup : BasePopup 
{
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

    public void ButtonCancelOnTap()
    {
        m_ScreenStateMachine.SetState((int) STATE.OUT);
    }    
}
