using UnityEngine;

/// <summary>
/// The bundle offer. Its buy button is wired in the prefab to ShopManager.PurchaseBundle; the close
/// button closes the popup.
/// </summary>
public class BundlePopup : BasePopup
{
    public void ButtonCancelOnTap()
    {
        Close(null);
    }
}
