using UnityEngine;

/// <summary>
/// Help page (SetInfoHelpPopup): title, two texts and two images from Resources/Help. Texts are
/// localization keys when s_Localized is set. The button closes the popup, then calls s_Callback1.
/// </summary>
public class HelpPopup : OneButtonPopup
{
    public SpriteText m_Message2 = null;
    public PackedSprite m_Image = null;
    public PackedSprite m_Image2 = null;

    private bool m_Localized = false;

    public override void SetInfoPopup(PopupManager.SetInfoPopup i_Info)
    {
        PopupManager.SetInfoHelpPopup info = i_Info as PopupManager.SetInfoHelpPopup;

        m_Localized = info.s_Localized;
        SetInfo(GetText(info.s_Title), GetText(info.s_Message), GetText(info.s_TextBtn1), info.s_Callback1);
        m_Message2.Text = GetText(info.s_Message2);
        SetImage(m_Image, info.s_Image);
        SetImage(m_Image2, info.s_Image2);
    }

    private string GetText(string i_Text)
    {
        if (m_Localized && !string.IsNullOrEmpty(i_Text))
        {
            return LocalizationManager.Instance.GetString(i_Text);
        }
        return i_Text;
    }

    // An empty name hides the image.
    private void SetImage(PackedSprite i_Sprite, string i_ImageName)
    {
        if (string.IsNullOrEmpty(i_ImageName))
        {
            i_Sprite.Hide(true);
            return;
        }
        i_Sprite.Hide(false);
        i_Sprite.renderer.material.mainTexture = Resources.Load("Help/" + i_ImageName) as Texture;
    }
}
