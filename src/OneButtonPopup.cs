using UnityEngine;

/// <summary>
/// Message with one button (SetInfoOneButton). The button closes the popup, then calls s_Callback1.
/// </summary>
public class OneButtonPopup : BasePopup
{
    public SpriteText m_Title = null;
    public SpriteText m_Message = null;
    public SpriteText m_TextButton1 = null;

    private Callback m_Callback1 = null;

    public override void SetInfoPopup(PopupManager.SetInfoPopup i_Info)
    {
        PopupManager.SetInfoOneButton info = i_Info as PopupManager.SetInfoOneButton;

        m_Title.Text = info.s_Title;
        m_Message.Text = info.s_Message;
        // An empty label keeps the prefab's own.
        if (!string.IsNullOrEmpty(info.s_TextBtn1))
        {
            m_TextButton1.Text = info.s_TextBtn1;
        }
        m_Callback1 = info.s_Callback1;
    }

    public void Button1OnTap()
    {
        Close(m_Callback1);
    }
}
