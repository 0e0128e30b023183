/*
 * Wraps Google Play in-app billing for the shop as a persistent singleton. Awake builds a product
 * id for each PurchaseSkus value, and Start subscribes to the GoogleIABManager events and starts
 * billing. A billing-supported event queries the inventory; a non-empty result marks the shop
 * available and stores product prices. PurchaseProduct stores one pending callback, and each
 * purchase outcome passes through PurchaseNotification, which invokes it once and clears it before
 * a result popup is shown. Single-use products are consumed after purchase or inventory so they
 * can be bought again, while RestoreCompletedPurchase re-applies owned unlimited products through
 * ShopManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public class PurchaseManager : MonoBehaviour {
	
	//Stuff for the shop and IAP
	public enum PurchaseStatus
	{
		successful,
		validated,
		cancelled,
		failed,
		silentfail
	};

	/// <summary>
	/// Set by PurchaseProduct and cleared after one invocation by PurchaseNotification, so only one
	/// purchase callback is pending at a time. A second PurchaseProduct call before a result
	/// arrives replaces the first callback.
	/// </summary>
	public Callback<PurchaseStatus> m_PurchaseCallback;
	
	public enum PurchaseSkus
	{
		magnet,
		key,
		unfreeze,
		bundle,
		magnetunltd,
		keyunltd,
		unfreezeunltd,
		bundleunltd,
		/// <summary>
		/// Not a product: it sizes the sku arrays in Awake and must stay the last value.
		/// </summary>
		count
	}
	
	public bool m_UseGaldavoValidation = true;
	public string m_Galdavo = string.Empty;
	private string[] m_GaldavoSkuList;
	private string[] m_ClientSkuList;
	private string m_PurchasingProduct;
	private bool m_IsShopAvailable;
	private bool m_UseGaldavoSkus = true;
	private int m_ValidationOs = 1;
	private bool m_ValidationReceived;

	//ANDROID purchases
	private bool bRestoreTrans;
	private List<GoogleSkuInfo> m_ProductListANDROID;
	private List<GooglePurchase> m_PurchaseListANDROID;
	
	private static PurchaseManager m_Instance;
	public static PurchaseManager Instance {
		get{ return m_Instance;}
	}

	void OnDestroy(){
		// Only the instance held in the static clears it and unsubscribes from the billing events,
		// so destroying a duplicate leaves the active instance working.
		if(m_Instance == this)
		{
			m_Instance = null;

			m_GaldavoSkuList = null;
			m_ClientSkuList = null;

            OnDestroyANDROID();
        }
	}
	void Awake()
	{
		// The first instance becomes the singleton and survives scene loads; any later instance
		// removes its own component.
		if (m_Instance == null){
			m_Instance = this;
			DontDestroyOnLoad(this);
			
			m_GaldavoSkuList = new string[(int)PurchaseSkus.count];
			m_ClientSkuList = new string[(int)PurchaseSkus.count];
			for(int i = 0; i < (int)PurchaseSkus.count; i++)
			{
				// Each id is the fixed prefix plus the enum name, e.g. PurchaseSkus.keyunltd gives
				// an id ending in ".keyunltd".
				m_GaldavoSkuList[i] = "com.adrenaline.bob." + ((PurchaseSkus)i).ToString();
			}
			// Both fields now refer to the same array, so whichever list m_UseGaldavoSkus selects
			// resolves to identical ids.
			m_ClientSkuList = m_GaldavoSkuList;

			m_ValidationOs = 2;
		} else if (m_Instance != this){
			Destroy(this);
		}
	}

	public bool UseDravatroSkus
	{
		get{ return m_UseGaldavoSkus; }
	}

	private bool m_PurchasePending;
	private string m_currentItem;
	private string m_OneTimeKey;
	private string m_OneTimePad;
	private string m_transactionId;
	private string m_randomString;
	private bool bItemWorking;
	private string m_currentTransaction;
	private List<bool> m_transactionList;
	private List<bool> queuedTransation;
	private bool m_getTransaction = true;
	private string m_currentReceipt = string.Empty;
	private int m_timerValnorexServer = 60;


	// Use this for initialization
	void Start () 
	{
            // The handlers are in place before InitShop starts billing, so the billing and
            // inventory events that follow reach this object; OnDestroyANDROID removes the same
            // handlers.
            GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
            GoogleIABManager.purchaseSucceededEvent += PurchaseSuccessfullANDROIDEvent;
            GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
            GoogleIABManager.queryInventoryFailedEvent += InventoryFailedEvent;
            GoogleIABManager.queryInventorySucceededEvent += InventorySucceededEvent;

        InitShop();
	}

	void OnDestroyANDROID()
	{
            GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;
            GoogleIABManager.purchaseSucceededEvent -= PurchaseSuccessfullANDROIDEvent;
            GoogleIABManager.purchaseFailedEvent -= PurchaseFailedEvent;
            GoogleIABManager.queryInventoryFailedEvent -= InventoryFailedEvent;
            GoogleIABManager.queryInventorySucceededEvent -= InventorySucceededEvent;
	}

	#region "ANDROID"
	//START of ANDROID

	public void InitShop()
	{
		// Billing is started only while the shop is not yet marked available;
		// InventorySucceededEvent sets that flag once the store returns products.
		if(!m_IsShopAvailable)
			GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
	}

	public string GetPrice(PurchaseSkus i_Sku)
	{
		// Returns an empty string when no inventory has arrived or no product matches. If several
		// entries share the id, the last entry's price wins.
		string l_Price = string.Empty;
		if(m_ProductListANDROID != null)
		{
		    for(int i = 0; i < m_ProductListANDROID.Count; i++)
		    {
			    if(m_UseGaldavoSkus)
			    {
				    if(m_ProductListANDROID[i].productId == m_GaldavoSkuList[(int)i_Sku])
				    {
					    l_Price = m_ProductListANDROID[i].price;
				    }
			    }
			    else
			    {
				    if(m_ProductListANDROID[i].productId == m_ClientSkuList[(int)i_Sku])
				    {
					    l_Price = m_ProductListANDROID[i].price;
				    }
			    }
		    }
		}
		return l_Price;
	}
	
	public void BillingNotSupportedEvent( string i_Error )
	{
		m_IsShopAvailable = false;
	}
	
	public void InventorySucceededEvent( List<GooglePurchase> i_PurchaseList, List<GoogleSkuInfo> i_SkuList )
	{
		m_PurchaseListANDROID = i_PurchaseList;
		// An empty sku list leaves the shop flag and the previous price list unchanged, but the
		// purchase list is replaced on every call.
		if(i_SkuList.Count > 0)
		{	
			m_IsShopAvailable = true;
			m_ProductListANDROID = i_SkuList;
		}

        // Owned single-use products are consumed; unlimited products stay owned so
        // RestoreCompletedPurchase can find them later.
        for (int i = 0; i < i_PurchaseList.Count; i++)
        {
            if (i_PurchaseList[i].productId == "com.adrenaline.bob.magnet"
                || i_PurchaseList[i].productId == "com.adrenaline.bob.key"
                || i_PurchaseList[i].productId == "com.adrenaline.bob.unfreeze"
                || i_PurchaseList[i].productId == "com.adrenaline.bob.bundle")
            {
                GoogleIAB.consumeProduct(i_PurchaseList[i].productId);
            }
        }
	}
	
	public void InventoryFailedEvent( string i_Error )
	{

	}

	public void BillingSupportedEvent()
	{
	    // With no network, no inventory is queried, so the shop stays unavailable and GetPrice
	    // keeps returning empty strings.
	    if( Application.internetReachability == NetworkReachability.NotReachable )
			return;

		if(m_UseGaldavoSkus)
		{
			if(m_GaldavoSkuList.Length > 0)
				GoogleIAB.queryInventory( m_GaldavoSkuList );
		}
		else
		{
			if(m_ClientSkuList.Length > 0)
				GoogleIAB.queryInventory( m_ClientSkuList );
		}
	}
	
	private void PurchaseSuccessfullANDROIDEvent( GooglePurchase purchase )
	{
		// Single-use products are consumed at once and unlimited ones stay owned. In both cases
		// the pending callback is told successful, the Bought flag is set and all profile files
		// are saved.
		if(purchase.productId == "com.adrenaline.bob.magnet" 
		|| purchase.productId == "com.adrenaline.bob.key" 
		|| purchase.productId == "com.adrenaline.bob.unfreeze"
		 || purchase.productId == "com.adrenaline.bob.bundle")
		{
			GoogleIAB.consumeProduct(purchase.productId);
		}

		PurchaseSuccessful ();
        ProgressionManager.Instance.Bought = true;
        ProfileManager.Instance.SaveAllFiles();
	}
	
	//Call this function to pruchase an item in shop.
	public void PurchaseProduct(PurchaseSkus i_Sku, Callback<PurchaseStatus> i_Callback)
	{
            if (m_IsShopAvailable)     
            {
                // Maps the sku to a product id, remembers it with the callback, then starts the
                // store purchase. The result arrives later through the GoogleIABManager events,
                // and a waiting popup is shown in the meantime.
                m_PurchasingProduct = m_UseGaldavoSkus ? m_GaldavoSkuList[(int)i_Sku] : m_ClientSkuList[(int)i_Sku];
                m_PurchaseCallback = i_Callback;
                GoogleIAB.purchaseProduct(m_PurchasingProduct);
                WaitPopup.ShowWaitingPopup();
            }
            else
            {
                // When no inventory has marked the shop available, the callback is told failed
                // immediately and a fail popup is shown.
                PurchaseFailed("SHOP - Shop is not available");
            }
	}

	public void ConsumeProduct(PurchaseSkus i_Sku)
	{
		m_PurchasingProduct = m_UseGaldavoSkus ? m_GaldavoSkuList[(int)i_Sku] : m_ClientSkuList[(int)i_Sku];
		GoogleIAB.consumeProduct(m_PurchasingProduct);
	}
	
	public void ValidationProductIgnored()
	{
		// Validates the purchase only when no validation was received, and resets the flag in both
		// cases for the next purchase.
		if(!m_ValidationReceived)
		{
			PurchaseValidated();
		}
		m_ValidationReceived = false;
	}

	public void PurchaseFailedEvent( string i_Error )
	{
		WaitPopup.HideWaitingPopup();
		PurchaseFailed(i_Error);
	}

	public void PurchaseCancelledEvent( string i_Message )
	{
		WaitPopup.HideWaitingPopup();
		PurchaseCancelled(i_Message);
	}

	public void RestoreCompletedPurchase()
	{
		// Needs an inventory to have arrived first, because only InventorySucceededEvent fills
		// m_PurchaseListANDROID. Single-use entries are consumed; each purchased unlimited entry
		// re-applies its effect, e.g. an owned keyunltd calls
		// PurchaseMasterUnltdCallBack(successful).
		for(int i = 0; i < m_PurchaseListANDROID.Count; i++)
		{
			if(m_PurchaseListANDROID[i].productId == "com.adrenaline.bob.magnet"
			|| m_PurchaseListANDROID[i].productId == "com.adrenaline.bob.key" 
			|| m_PurchaseListANDROID[i].productId == "com.adrenaline.bob.unfreeze" 
			|| m_PurchaseListANDROID[i].productId == "com.adrenaline.bob.bundle" )
			{
				GoogleIAB.consumeProduct( m_PurchaseListANDROID[i].productId );
			}
			else
			{
				if(m_PurchaseListANDROID[i].purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
				{
					switch(m_PurchaseListANDROID[i].productId)
					{
					    case "com.adrenaline.bob.magnetunltd":
						{
							ShopManager.Instance.PurchaseMagnetUnltdCallback(PurchaseStatus.successful);
							break;
						}
					    case "com.adrenaline.bob.keyunltd":
						{
							ShopManager.Instance.PurchaseMasterUnltdCallBack(PurchaseStatus.successful);
							break;
						}
					    case "com.adrenaline.bob.unfreezeunltd":
						{
							ShopManager.Instance.PurchaseUnfreezeUnltdCallback(PurchaseStatus.successful);
							break;
						}
					    case "com.adrenaline.bob.bundleunltd":
						{
							ShopManager.Instance.PurchaseBundleUnlimitedCallback(PurchaseStatus.successful);
							break;
						}
					}
				}
			}
		}

		// The restore-success popup is shown and files are saved whatever the list held, including
		// when it was empty.
		PopupManager.SetInfoOneButton popupInfos = new PopupManager.SetInfoOneButton(
			LocalizationManager.Instance.GetString("ID_ShopsPopup_SuccessTitle"), 
			LocalizationManager.Instance.GetString("id_ShopPopup_Restore_Success"));

		PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup,popupInfos);
        ProfileManager.Instance.SaveAllFiles();
    }
	
	//END of ANDROID
	#endregion
	
	#region "Popup" 

	void ShowFailPopup(string i_MessageLocId, string i_Error = "")
	{
		PopupManager.SetInfoOneButton popupInfos = new PopupManager.SetInfoOneButton(
			LocalizationManager.Instance.GetString("ID_ShopsPopup_FailTitle"), 
			LocalizationManager.Instance.GetString(i_MessageLocId));
					
		PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup,popupInfos);
	}

	void ShowCancelPopup(string i_MessageLocId)
	{
		PopupManager.SetInfoOneButton popupInfos = new PopupManager.SetInfoOneButton(
			LocalizationManager.Instance.GetString("ID_ShopsPopup_CancelTitle"), 
			LocalizationManager.Instance.GetString(i_MessageLocId));

		PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup,popupInfos);
	}

	void ShowSuccessPopup(string i_MessageLocId)
	{
		PopupManager.SetInfoOneButton popupInfos = new PopupManager.SetInfoOneButton(
			LocalizationManager.Instance.GetString("ID_ShopsPopup_SuccessTitle"), 
			LocalizationManager.Instance.GetString(i_MessageLocId));
					
		PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup,popupInfos);
	}

	#endregion

	void PurchaseFailed(string i_Error = "")
	{
		// The callback is notified first, and PurchaseNotification clears it, so a later event
		// cannot call it a second time.
		PurchaseNotification(PurchaseStatus.failed);
		WaitPopup.HideWaitingPopup();
		
		// bRestoreTrans switches the popup to the restore-failed text and is then cleared, so the
		// next purchase shows the normal message.
		if(!bRestoreTrans)	
			ShowFailPopup("ID_ShopsPopup_FailText",i_Error);		
		else
		{
			bRestoreTrans = false;
			
			PopupManager.SetInfoOneButton popupInfos = new PopupManager.SetInfoOneButton(
				LocalizationManager.Instance.GetString("ID_ShopsPopup_SuccessTitle"),
				LocalizationManager.Instance.GetString("id_ShopPopup_Restore_Failed"));
			
			PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, popupInfos);

		}
			
	}

	void PurchaseCancelled(string i_Message = "")
	{
		PurchaseNotification(PurchaseStatus.cancelled);
		WaitPopup.HideWaitingPopup();
		
		if(!bRestoreTrans)
			ShowCancelPopup("ID_ShopsPopup_CancelText");
		else
		{
			bRestoreTrans = false;
			
			PopupManager.SetInfoOneButton popupInfos = new PopupManager.SetInfoOneButton(
				LocalizationManager.Instance.GetString("ID_ShopsPopup_SuccessTitle"),
				LocalizationManager.Instance.GetString("id_ShopPopup_Restore_Failed"));
			
			PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, popupInfos);
		}
	}
	
	void PurchaseValidated()
	{
		// Unlike the other outcomes, this path ignores bRestoreTrans and always shows the normal
		// success text.
		PurchaseNotification(PurchaseStatus.validated);
		WaitPopup.HideWaitingPopup();
		ShowSuccessPopup("ID_ShopsPopup_SuccessText");
	}

	void PurchaseSuccessful()
	{
		PurchaseNotification(PurchaseStatus.successful);
		WaitPopup.HideWaitingPopup();	
		if(!bRestoreTrans)
			ShowSuccessPopup("ID_ShopsPopup_SuccessText");
		else
		{
			bRestoreTrans = false;
			
			PopupManager.SetInfoOneButton popupInfos = new PopupManager.SetInfoOneButton(
				LocalizationManager.Instance.GetString("ID_ShopsPopup_SuccessTitle"),
				LocalizationManager.Instance.GetString("id_ShopPopup_Restore_Success"));
			
			PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, popupInfos);
		}
	}
	
	private void PurchaseNotification(PurchaseStatus i_Status)
	{
		// Invokes the pending callback at most once, then clears it and the product id so the next
		// purchase starts with nothing pending.
		if(m_PurchaseCallback != null)m_PurchaseCallback.Invoke(i_Status);
		m_PurchaseCallback = null;
		m_PurchasingProduct = string.Empty;
	}
}
