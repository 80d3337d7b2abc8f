/*
 * Wraps the GoogleIAB plugin for in-app purchases. Init stores this instance in Main, decodes a
 * key string with HeroCode.Decode and passes it to GoogleIAB.init, picking a different string when
 * the product name is "HeroG". BuyItem marks the shared StoreEvent as waiting, starts a purchase
 * with an encoded player key, and returns StoreEvent for the caller to poll.
 * inAppPurchase_Listener fills in the result. QueryAllItem requests inventory for decoded product
 * IDs, again chosen by product name.
 */
using UnityEngine;


namespace Prime31
{
	public class inAppPurchase : MonoBehaviour
	{
		/// <summary>
		/// Main is set only by Init and is null until Init runs.
		/// </summary>
		public static inAppPurchase  Main;

		public void Init()
		{
			Main = this;

			string Pub_Key = "v3ckDBFkvB6KI4fwV8MwC SknWocvvVmvB7NsB NnUQNvJ6kIBXgsB Nv FNTAmgbAmaIJVNb33M1 6 vgWQbEvMJQSG5Ak bWW+I9G VL6QVHngVvhMTAeMvgfaD8mwmHS/3 qNaB=vb 6kNLB kEPcI hmbL3+Sgm N31MngXgmQfmngaghgYgDJWfn qQSB5kbE KDgMQ3J9cqLo05HGcnA1mIWd+yWa05A5 D ycqH=wVA94bAcm5LoMS3/MD4b03mqNs41w34SNbWkghWnMaE4QmHsDb45cdQyknv60kECWa9S+3HqgTWocSJqcaHSgbJBKTWKNdhVNbvmcIWCx5msZDhuMC KoN3wN1JsQTL1NbgaGaEexhvcM5HlmkB+Q5LY4NvIvd8ukvW4KyHWw1EcNNUh+DhuQ3 rQPvS4bWSAkAlDhQfnmWJNkQy 3gaE1Ql DJl4Vv7kNLrW6HeGhgKNnmeKnWsnn4EcD4qK1 wNsWy=I3wkJhyGPLdm5Lcgn  NvBR2Ilvl";
        
            if (Application.productName == "HeroG")
            {
                Pub_Key = "eOhplBZpeBFskfYir7vi/U9pLa5heerbeBX3oBU3L 23egFpkBPMoBU3eUC3zBP2kPhvzm8RS0YU3M0vl2zW9Uonpjqh/OkpkPEUpA5p67iWlBDQz2sWzODs6UB5zb2MLg9ARM7pLUsUl0DDoM3sLmpULf5WO0onbATMqBwf07G20eVRLAof9A/WqbDnl0THe0a3d0aWzmUUq 9yzjv2q i2bm7WL vbqOTW/2oe0jfhO oURPsp3A1UraZWzUVLd0ke/Pf5pj5v0bGKpUG29eYn9nky6A9yqbqM0 oR67kLkfDDb2XbS7UveaVpzAstOg82uBOb6fbfo1aUrbuWon iqmDMqaw8eOVep2G2lMhbTeui67iUrMDv3fpWTfRx/bKUgbXi/O350euh0 ss6OG53gK59aTMb pfzmzso2ahdb9ekg0soawoSAvWz07izU7Yl7WidbVnqBk5z0 3GOtiLOYez7YHbbDe92iW97ev0a3HSBo8rgTpR16UlgF2pBh3LUU3eB=Kbdek";
            }
            
            string decodeKey = HeroCode.Decode( Pub_Key );
            GoogleIAB.init(decodeKey);
		}

        /// <summary>
        /// All purchases share this one instance. A second BuyItem made before the first finishes
        /// resets and overwrites the same object.
        /// </summary>
        public static StoreAppEvent StoreEvent = new StoreAppEvent();
        public StoreAppEvent BuyItem(string InID, string InPlayerKey)
		{
		    StoreEvent.isWait = true;
            StoreEvent.isOK = false;
            
            // The listener later copies the purchase's developerPayload into PlayerKey without
            // decoding it.
            string Str = HeroCode.Encode(InPlayerKey);
		    GoogleIAB.purchaseProduct(InID, Str);

		    return StoreEvent;
		}

        public void ConsumeItem(string InID)
        {
            GoogleIAB.consumeProduct(InID);
        }

        public void QueryAllItem()
        {
            // The IDs are kept encoded and decoded on each call. The default list has two entries
            // and the HeroG list has five.
            string[] ITEM_IDS = new string[]
            {
                HeroCode.Decode("=8mfQ4DA5iFE2peY") ,HeroCode.Decode("SIkN6RUVaJbbxneC")
            };
            
            if (Application.productName == "HeroG")
            {
                ITEM_IDS = new string[]
                {
                    HeroCode.Decode("9XDjoAbP6zIYI6qNor+u"),
                    HeroCode.Decode("Vs+z4u/tQzh3"),
                    HeroCode.Decode("w7T1CPua51hh"),
                    HeroCode.Decode("WUiw=jHAwi+E"),
                    HeroCode.Decode("L0oTPMfMhMjjm hi"),
                };
            }

            GoogleIAB.queryInventory(ITEM_IDS);    
        }

    }

    /// <summary>
    /// Starts with isWait true and isOK false. The listener sets State to the name of the last
    /// callback, and error to the failure response code as text.
    /// </summary>
    public class StoreAppEvent
    {
        public string State;
	    public bool isWait = true;
        public bool isOK = false;
        public string purchaseData;
        public string signature;
        public string PlayerKey;
        public string error;
    }
}
