using UnityEngine;

/// <summary>
/// A character speaking pages of text. A tap shows the next page; after the last page the popup
/// closes and calls the callback. Taps count only once the delay has passed on each page.
/// </summary>
public class OneTapPopup : BasePopup
{
    public SpriteText m_Text = null;

    private string[] m_Pages = new string[0];
    private int m_Page = 0;
    private Callback m_Callback = null;
    private float m_Delay = 0.0f;
    private float m_TapTime = 0.0f;

    public void Init(string i_Text, Callback i_Callback)
    {
        Init(new string[] { i_Text }, i_Callback, 0.0f);
    }

    public void Init(string[] i_Pages, Callback i_Callback)
    {
        Init(i_Pages, i_Callback, 0.0f);
    }

    public void Init(string[] i_Pages, Callback i_Callback, float i_Delay)
    {
        m_Pages = i_Pages;
        m_Callback = i_Callback;
        m_Delay = i_Delay;
        ShowPage(0);
    }

    public void ScreenOnTap()
    {
        if (Time.time < m_TapTime)
        {
            return;
        }

        if (m_Page + 1 < m_Pages.Length)
        {
            ShowPage(m_Page + 1);
        }
        else
        {
            Close(m_Callback);
        }
    }

    private void ShowPage(int i_Page)
    {
        m_Page = i_Page;
        m_Text.Text = m_Pages.Length > 0 ? m_Pages[i_Page] : string.Empty;
        m_TapTime = Time.time + m_Delay;
    }
}

// The prefabs of the characters that speak through OneTapPopup.
public class GeneralMongerPopup : OneTapPopup
{
}

public class PresidentPopup : OneTapPopup
{
}

public class PresidentNoMedPopup : OneTapPopup
{
}
