using UnityEngine;

/// <summary>
/// The bundle offer. Its buy button buys the bundle through ShopManager; the close button closes
/// the popup.
/// </summary>
public class BundlePopup : BasePopup
{
    public void ButtonBuyOnTap()
    {
        ShopManager.Instance.PurchaseBundle();
    }

    public void ButtonCancelOnTap()
    {
        Close(null);
    }
}
