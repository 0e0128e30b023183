using UnityEngine;

/// <summary>
/// Shown when the player finds a UFO. Accepting notifies the UFO and closes the popup.
/// </summary>
public class UFOPopup : BasePopup
{
    private ClickableUFO m_UFO = null;

    public void Init(ClickableUFO i_UFO)
    {
        m_UFO = i_UFO;
    }

    public void ButtonAcceptOnTap()
    {
        m_UFO.Accepted();
        Close(null);
    }
}
