using UnityEngine;

/// <summary>
/// A tutorial message (a localization key). The button closes the popup, then calls the callback.
/// </summary>
public class TutorialPopup : BasePopup
{
    public enum TutorialType
    {
        Normal
    }

    public SpriteText m_Text = null;

    private Callback m_Callback = null;

    // i_Image: the picture of the prefab; the callers pass none.
    public void Init(string i_TextId, string i_Image, Callback i_Callback, TutorialType i_Type)
    {
        m_Text.Text = LocalizationManager.Instance.GetString(i_TextId);
        m_Callback = i_Callback;
    }

    public void ButtonOkOnTap()
    {
        Close(m_Callback);
    }
}
