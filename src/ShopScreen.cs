/// <summary>
/// Shop screen: one button per pack, each label showing the pack's price from the billing plug-in
/// (empty while the shop is unavailable).
/// </summary>
public class ShopScreen : BackScreen
{
	public SpriteText m_PriceMagnets = null;
	public SpriteText m_PriceMasterKeys = null;
	public SpriteText m_PriceUnfreezes = null;
	public SpriteText m_PriceBundle = null;
	public SpriteText m_PriceUnlimitedMagnets = null;
	public SpriteText m_PriceUnlimitedMasterKeys = null;
	public SpriteText m_PriceUnlimitedUnfreezes = null;
	public SpriteText m_PriceBundleUnlimited = null;

	protected override void Start()
	{
		base.Start();

		// PurchaseManager.Instance must already exist when Start runs. A null instance or an
		// unassigned label throws here and leaves the later labels unfilled.
		PurchaseManager shop = PurchaseManager.Instance;
		// Labels are set once, at Start, and do not follow later price changes while the screen
		// stays open.
		m_PriceMagnets.Text = shop.GetPrice(PurchaseManager.PurchaseSkus.magnet);
		m_PriceMasterKeys.Text = shop.GetPrice(PurchaseManager.PurchaseSkus.key);
		m_PriceUnfreezes.Text = shop.GetPrice(PurchaseManager.PurchaseSkus.unfreeze);
		m_PriceBundle.Text = shop.GetPrice(PurchaseManager.PurchaseSkus.bundle);
		m_PriceUnlimitedMagnets.Text = shop.GetPrice(PurchaseManager.PurchaseSkus.magnetunltd);
		m_PriceUnlimitedMasterKeys.Text = shop.GetPrice(PurchaseManager.PurchaseSkus.keyunltd);
		m_PriceUnlimitedUnfreezes.Text = shop.GetPrice(PurchaseManager.PurchaseSkus.unfreezeunltd);
		m_PriceBundleUnlimited.Text = shop.GetPrice(PurchaseManager.PurchaseSkus.bundleunltd);
	}

	#region // UI Control

	/// <summary>
	/// Each handler only forwards to ShopManager.Instance, which must exist at the time of the
	/// click.
	/// </summary>
	public void Button_Magnets_OnClick()
	{
		ShopManager.Instance.PurchaseMagnets();
	}

	public void Button_MasterKeys_OnClick()
	{
		ShopManager.Instance.PurchaseMasterKeys();
	}

	public void Button_Unfreezes_OnClick()
	{
		ShopManager.Instance.PurchaseUnfreezes();
	}

	public void Button_Bundle_OnClick()
	{
		ShopManager.Instance.PurchaseBundle();
	}

	public void Button_UnlimitedMagnets_OnClick()
	{
		ShopManager.Instance.PurchaseUnlimitedMagnets();
	}

	public void Button_UnlimitedMasterKeys_OnClick()
	{
		ShopManager.Instance.PurchaseUnlimitedMasterKeys();
	}

	public void Button_UnlimitedUnfreezes_OnClick()
	{
		ShopManager.Instance.PurchaseUnlimitedUnfreezes();
	}

	public void Button_BundleUnlimited_OnClick()
	{
		ShopManager.Instance.PurchaseBundleUnlimited();
	}

	#endregion
} // class ShopScreen
