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

        SetInfo(info.s_Title, info.s_Message, info.s_TextBtn1, info.s_Callback1);
    }

    protected void SetInfo(string i_Title, string i_Message, string i_TextBtn1, Callback i_Callback1)
    {
        m_Title.Text = i_Title;
        m_Message.Text = i_Message;
        // An empty label keeps the prefab's own.
        if (!string.IsNullOrEmpty(i_TextBtn1))
        {
            m_TextButton1.Text = i_TextBtn1;
        }
        m_Callback1 = i_Callback1;
    }

    public void Button1OnTap()
    {
        Close(m_Callback1);
    }
}
