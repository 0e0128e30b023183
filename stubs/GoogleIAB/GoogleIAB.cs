// Stand-in for the Google billing plug-in (GoogleIAB). It answers unpaid: init raises billingSupportedEvent;
// queryInventory raises queryInventorySucceededEvent with no purchases and no products; purchaseProduct raises
// purchaseFailedEvent on a later frame; consumeProduct is recorded in Consumed. Only a test's own Test* call
// can make it list products, report owned purchases, or report the next purchase as succeeded.
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
	public const string PurchaseError = "Billing is not available";
	public static readonly List<string> Consumed = new List<string>();

	static List<GooglePurchase> s_TestPurchases = new List<GooglePurchase>();
	static List<GoogleSkuInfo> s_TestSkus = new List<GoogleSkuInfo>();
	static bool s_TestSucceedNext;

	static GoogleIAB()
	{
		Engine.Resetting += delegate
		{
			Consumed.Clear();
			s_TestPurchases = new List<GooglePurchase>();
			s_TestSkus = new List<GoogleSkuInfo>();
			s_TestSucceedNext = false;
		};
	}

	// Tests only: the owned purchases and the products that queryInventory reports from now on.
	public static void TestSetInventory(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		s_TestPurchases = purchases;
		s_TestSkus = skus;
	}

	// Tests only: the next purchaseProduct succeeds (on a later frame) instead of failing.
	public static void TestSucceedNextPurchase()
	{
		s_TestSucceedNext = true;
	}

	public static void init(string publicKey)
	{
		GoogleIABManager.RaiseBillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(s_TestPurchases), new List<GoogleSkuInfo>(s_TestSkus));
	}

	public static void purchaseProduct(string sku)
	{
		if (s_TestSucceedNext)
		{
			s_TestSucceedNext = false;
			GooglePurchase purchase = new GooglePurchase();
			purchase.productId = sku;
			purchase.purchaseState = GooglePurchase.GooglePurchaseState.Purchased;
			LaterFrame.Run(delegate { GoogleIABManager.RaisePurchaseSucceeded(purchase); });
		}
		else
		{
			LaterFrame.Run(delegate { GoogleIABManager.RaisePurchaseFailed(PurchaseError); });
		}
	}

	public static void consumeProduct(string sku)
	{
		Consumed.Add(sku);
	}
}
