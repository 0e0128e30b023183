using UnityEngine;

/// <summary>
/// Message with two buttons (SetInfoTwoButton). Each button closes the popup, then calls its callback.
/// </summary>
public class TwoButtonPopup : BasePopup
{
    public SpriteText m_Title = null;
    public SpriteText m_Message = null;
    public SpriteText m_TextButton1 = null;
    public SpriteText m_TextButton2 = null;

    private Callback m_Callback1 = null;
    private Callback m_Callback2 = null;

    public override void SetInfoPopup(PopupManager.SetInfoPopup i_Info)
    {
        PopupManager.SetInfoTwoButton info = i_Info as PopupManager.SetInfoTwoButton;

        m_Title.Text = info.s_Title;
        m_Message.Text = info.s_Message;
        // An empty label keeps the prefab's own.
        if (!string.IsNullOrEmpty(info.s_TextBtn1))
        {
            m_TextButton1.Text = info.s_TextBtn1;
        }
        if (!string.IsNullOrEmpty(info.s_TextBtn2))
        {
            m_TextButton2.Text = info.s_TextBtn2;
        }
        m_Callback1 = info.s_Callback1;
        m_Callback2 = info.s_Callback2;
    }

    public void Button1OnTap()
    {
        Close(m_Callback1);
    }

    public void Button2OnTap()
    {
        Close(m_Callback2);
    }
}
