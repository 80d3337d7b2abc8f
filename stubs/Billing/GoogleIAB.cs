// Stand-in for the billing plug-in: a plain replacement so the game's code runs; no store is reached.
// Every call answers at once as an unpaid store would: nothing is ever bought here.
namespace Prime31
{
	public static class GoogleIAB
	{
		public static void init(string publicKey)
		{
			GoogleIABManager.Raise(GoogleIABManager.billingSupportedEvent);
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			var e = GoogleIABManager.purchaseFailedEvent;
			if (e != null) e("Purchase of " + sku + " was not paid", GoogleIABManager.ResponseNotPaid);
		}

		public static void consumeProduct(string sku)
		{
			var e = GoogleIABManager.consumePurchaseFailedEvent;
			if (e != null) e("No purchase of " + sku + " to consume");
		}

		public static void queryInventory(string[] skus)
		{
			var e = GoogleIABManager.queryInventorySucceededEvent;
			if (e != null) e(new System.Collections.Generic.List<GooglePurchase>(), new System.Collections.Generic.List<GoogleSkuInfo>());
		}
	}
}
