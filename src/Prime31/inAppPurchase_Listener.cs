/*
 * Connects GoogleIABManager callbacks to the game. OnEnable subscribes nine handlers and OnDisable
 * removes the same nine, so callbacks arrive only while this component is enabled. Purchase
 * callbacks write into the shared inAppPurchase.StoreEvent: success or failure sets isOK and
 * clears isWait, which ends the wait of whoever holds the object returned by BuyItem. Inventory
 * results send each owned purchase's encoded JSON and signature to HeroG_Server, routed to IAP_Gem
 * or IAP_SUL by product ID. Billing-support, query-failure and consume callbacks only log.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Prime31
{
	public class inAppPurchase_Listener : MonoBehaviour
	{
		void OnEnable()
		{
			GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;

			GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		}


		void OnDisable()
		{
			// Remove all event handlers
			GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;

			GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		}


		void billingSupportedEvent()
		{
			Debug.Log("billingSupportedEvent");
		}
		
		
		void billingNotSupportedEvent( string error )
		{
			Debug.Log("billingNotSupportedEvent: " + error);
		}
		
		// 처음 상품정보 받을 때 호출
        void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
		{
            // An empty purchase list returns with no server call.
            if (purchases.Count == 0)
            {
                return;
            }
            
			for( int t = 0; t < purchases.Count; ++t )
			{
                GooglePurchase it = purchases[t];


                // Under product name "HeroG", every purchase is sent to the server: IDs containing
                // "gem" go to IAP_Gem and all others to IAP_SUL. The continue skips the exact-ID
                // checks below.
                if (Application.productName == "HeroG")
                {
                    if (it.productId.Contains("gem"))
                    {
                        HeroG_Server.IAP_Gem(HeroCode.Encode(it.originalJson), HeroCode.Encode(it.signature) );
                    }
                    else
                    {
                        HeroG_Server.IAP_SUL(HeroCode.Encode(it.originalJson), HeroCode.Encode(it.signature) );
                    }
               
                    continue;
                }

				// In other builds, only the exact IDs money_100 and money_1 are sent to the
				// server, and any other ID is ignored.
				if (it.productId == "money_100")
                {
                    HeroG_Server.IAP_Gem(HeroCode.Encode(it.originalJson), HeroCode.Encode(it.signature) );
                }
				else if (it.productId == "money_1")
                {
                    HeroG_Server.IAP_SUL(HeroCode.Encode(it.originalJson), HeroCode.Encode(it.signature) );
                }
			}
		}
		
		
		void queryInventoryFailedEvent( string error )
		{
			Debug.Log("queryInventoryFailedEvent: " + error);
		}


		void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
		{
			// This handler leaves isWait unchanged, so a poller keeps waiting until the success or
			// failure callback arrives.
			inAppPurchase.StoreEvent.State = "purchaseCompleteAwaitingVerificationEvent";
            inAppPurchase.StoreEvent.purchaseData = HeroCode.Encode(purchaseData);
            inAppPurchase.StoreEvent.signature =    HeroCode.Encode(signature);
		}
		
		//--------------------------------------------------------------------------------------------------------------
		// 구매 호출 후 호출됨

        void purchaseSucceededEvent(GooglePurchase purchase)
		{
			inAppPurchase.StoreEvent.State = "purchaseSucceededEvent";
            // PlayerKey receives developerPayload as delivered, with no HeroCode step.
            inAppPurchase.StoreEvent.PlayerKey = purchase.developerPayload;
            inAppPurchase.StoreEvent.isOK = true;
            inAppPurchase.StoreEvent.isWait = false;
		}
		
		
		void purchaseFailedEvent( string error, int response )
		{
			// Only the numeric response is kept, as text. The error message goes to the log alone.
			inAppPurchase.StoreEvent.error = response + "";
			inAppPurchase.StoreEvent.State = "purchaseFailedEvent";
			inAppPurchase.StoreEvent.isOK = false;
            inAppPurchase.StoreEvent.isWait = false;
            
			Debug.Log("purchaseFailedEvent: " + error + ", response: " + response);
		}
		
		//--------------------------------------------------------------------------------------------------------------

		void consumePurchaseSucceededEvent( GooglePurchase purchase )
		{
			Debug.Log("consumePurchaseSucceededEvent: " + purchase);
		}

		void consumePurchaseFailedEvent( string error )
		{
			Debug.Log("consumePurchaseFailedEvent: " + error);
		}

		void GetPurchaseData(GooglePurchase InData)
		{
		}
        
	}
}
