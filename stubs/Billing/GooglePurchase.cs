// Stand-in for the billing plug-in's purchase record: a plain replacement so the game's code runs.
namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
		public string originalJson;
		public string signature;
		public string developerPayload;

		public override string ToString()
		{
			return "<GooglePurchase> productId: " + productId + ", developerPayload: " + developerPayload;
		}
	}

	// Stand-in for the billing plug-in's product description; the game uses it only as a type.
	public class GoogleSkuInfo
	{
	}
}
