using UnityEngine;

/// <summary>
/// Message with two buttons (SetInfoTwoButton). Each button closes the popup, then calls its callback.
/// </summary>
public class TwoButtonPopup : OneButtonPopup
{
    public SpriteText m_TextButton2 = null;

    private Callback m_Callback2 = null;

    public override void SetInfoPopup(PopupManager.SetInfoPopup i_Info)
    {
        PopupManager.SetInfoTwoButton info = i_Info as PopupManager.SetInfoTwoButton;

        SetInfo(info.s_Title, info.s_Message, info.s_TextBtn1, info.s_Callback1);
        if (!string.IsNullOrEmpty(info.s_TextBtn2))
        {
            m_TextButton2.Text = info.s_TextBtn2;
        }
        m_Callback2 = info.s_Callback2;
    }

    public void Button2OnTap()
    {
        Close(m_Callback2);
    }
}
