/*
 * Shows a help image on a packed sprite by loading its texture from Resources under Help/, and
 * hides the sprite when given an empty name.
 */
using UnityEngine;

public class RotatingScreen : MonoBehaviour
{
    public PackedSprite     m_Image;
    
    public void ChangeMessage(string i_ImageName)
    {
        // An empty name only hides the renderer and keeps the previous texture.
        if (i_ImageName == string.Empty)
        { 
            m_Image.renderer.enabled = false;
            return;
        }
        if (!m_Image.renderer.enabled)
        {
            m_Image.renderer.enabled = true;
        }
        m_Image.renderer.material.mainTexture = Resources.Load("Help/"+i_ImageName) as Texture;
    }
}
