/*
 * Connects shop buttons to purchases and grants whatever was bought. Each Purchase method asks
 * PurchaseManager to buy one sku and passes the matching callback. When PurchaseManager reports
 * the outcome, that callback adds packs or turns on an unlimited supply in ProgressionManager,
 * using pack sizes from ApplicationManager. Callbacks act only on successful or validated status
 * and ignore failed, cancelled and silentfail. PurchaseManager's restore also calls the unlimited
 * callbacks, so they may run for a product that was already granted.
 */
using UnityEngine;

public class ShopManager : BaseManager 
{
	private static ShopManager m_Instance;
	
	#region Event Callbacks
	
    protected override void OnDestroy()
    {
        base.OnDestroy();
		// PurchaseManager.RestoreCompletedPurchase calls through Instance, so a ShopManager must
		// exist whenever a restore runs.
		m_Instance = null;
    }

    protected override void Awake()
    {
		// Each Awake replaces the static, so the most recently awakened ShopManager receives
		// purchase and restore calls made through Instance.
		m_Instance = this;
    }
	#endregion
	
	#region Store Purchase Callbacks

	public void PurchaseMagnetCallback(PurchaseManager.PurchaseStatus i_Status)
	{
		if( i_Status == PurchaseManager.PurchaseStatus.successful || i_Status == PurchaseManager.PurchaseStatus.validated )
		{
			ProgressionManager.Instance.AddMagnets(ApplicationManager.Instance.QtyMagnetInPack);
		}
	}

	public void PurchaseMasterCallBack(PurchaseManager.PurchaseStatus i_Status)
	{
		if( i_Status == PurchaseManager.PurchaseStatus.successful || i_Status == PurchaseManager.PurchaseStatus.validated )
		{
			ProgressionManager.Instance.AddMasterKeys(ApplicationManager.Instance.QtyKeyInPack);
		}
	}

	public void PurchaseUnfreezeCallback(PurchaseManager.PurchaseStatus i_Status)
	{
		if( i_Status == PurchaseManager.PurchaseStatus.successful || i_Status == PurchaseManager.PurchaseStatus.validated )
		{
			// Unfreeze packs are sized by QtyGunInPack.
			ProgressionManager.Instance.AddUnfreezes(ApplicationManager.Instance.QtyGunInPack);
		}
	}

	public void PurchaseMagnetUnltdCallback(PurchaseManager.PurchaseStatus i_Status)
	{
		if( i_Status == PurchaseManager.PurchaseStatus.successful || i_Status == PurchaseManager.PurchaseStatus.validated )
		{
			ProgressionManager.Instance.MagnetsUnlimited();
		}
	}

	public void PurchaseMasterUnltdCallBack(PurchaseManager.PurchaseStatus i_Status)
	{
		if( i_Status == PurchaseManager.PurchaseStatus.successful || i_Status == PurchaseManager.PurchaseStatus.validated )
		{
			ProgressionManager.Instance.MasterKeysUnlimited();
		}
	}

	public void PurchaseUnfreezeUnltdCallback(PurchaseManager.PurchaseStatus i_Status)
	{
		if( i_Status == PurchaseManager.PurchaseStatus.successful || i_Status == PurchaseManager.PurchaseStatus.validated )
		{
			ProgressionManager.Instance.UnfreezesUnlimited();
		}
	}

	public void PurchaseBundleCallback(PurchaseManager.PurchaseStatus i_Status)
	{
		if(i_Status ==  PurchaseManager.PurchaseStatus.successful || i_Status == PurchaseManager.PurchaseStatus.validated )
		{
			ApplicationManager appMgr = ApplicationManager.Instance;
			// Each amount is the bundle's pack count times the pack size, e.g. BundleMagnet 2 and
			// QtyMagnetInPack 5 give 10 magnets.
			ProgressionManager.Instance.AddMagnets( appMgr.BundleMagnet * appMgr.QtyMagnetInPack );
			ProgressionManager.Instance.AddMasterKeys( appMgr.BundleKey * appMgr.QtyKeyInPack );
			ProgressionManager.Instance.AddUnfreezes( appMgr.BundleFreeze * appMgr.QtyGunInPack );
		}	
	}

	public void PurchaseBundleUnlimitedCallback(PurchaseManager.PurchaseStatus i_Status)
	{
		if(i_Status == PurchaseManager.PurchaseStatus.successful || i_Status == PurchaseManager.PurchaseStatus.validated)
		{
			// All three unlimited supplies are turned on together.
			ProgressionManager.Instance.MagnetsUnlimited();
			ProgressionManager.Instance.MasterKeysUnlimited();
			ProgressionManager.Instance.UnfreezesUnlimited();
		}
	}

	#endregion
	
	#region Funcs

	public void PurchaseMagnets()
	{
        // PurchaseManager stores the callback and runs it once when the store reports success,
        // failure or cancellation. If the shop is unavailable, it runs immediately with failed.
        PurchaseManager.Instance.PurchaseProduct(PurchaseManager.PurchaseSkus.magnet, PurchaseMagnetCallback);
    }

    public void PurchaseMasterKeys()
    {
        PurchaseManager.Instance.PurchaseProduct(PurchaseManager.PurchaseSkus.key, PurchaseMasterCallBack);
    }

    public void PurchaseUnfreezes()
    {
        PurchaseManager.Instance.PurchaseProduct(PurchaseManager.PurchaseSkus.unfreeze, PurchaseUnfreezeCallback);
    }

    public void PurchaseUnlimitedMagnets()
    {
        PurchaseManager.Instance.PurchaseProduct(PurchaseManager.PurchaseSkus.magnetunltd, PurchaseMagnetUnltdCallback);
    }

    public void PurchaseUnlimitedMasterKeys()
    {
        PurchaseManager.Instance.PurchaseProduct(PurchaseManager.PurchaseSkus.keyunltd, PurchaseMasterUnltdCallBack);
    }

    public void PurchaseUnlimitedUnfreezes()
    {
        PurchaseManager.Instance.PurchaseProduct(PurchaseManager.PurchaseSkus.unfreezeunltd, PurchaseUnfreezeUnltdCallback);
    }

    public void PurchaseBundle()
    {
        PurchaseManager.Instance.PurchaseProduct(PurchaseManager.PurchaseSkus.bundle, PurchaseBundleCallback);
    }

    public void PurchaseBundleUnlimited()
    {
        PurchaseManager.Instance.PurchaseProduct(PurchaseManager.PurchaseSkus.bundleunltd, PurchaseBundleUnlimitedCallback);
    }
    
    #endregion

    #region Propreties
    
    public static ShopManager Instance{
        get{return m_Instance;}
    }
    #endregion

}
