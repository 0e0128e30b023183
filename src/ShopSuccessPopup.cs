/*
 * Shop success popup that skips from intro to active right away; tapping cancel moves it to the
 * out state, which destroys the GameObject.
 */
using UnityEngine;

public class ShopSuccessPopup : BasePopup 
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
