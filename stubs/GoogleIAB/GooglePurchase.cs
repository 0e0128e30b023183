// Stand-in for the Google billing plug-in's data: a purchase (GooglePurchase) and a product listed for sale (GoogleSkuInfo).
public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased,
		Canceled,
		Refunded
	}

	public string productId;
	public GooglePurchaseState purchaseState;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}
