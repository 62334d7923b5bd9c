/*
 * Shop popup that uses the Amazon in-app purchase plugin. Start shows cached or default prices,
 * registers the response listeners, requests product data for one SKU per button, and wires each
 * button to buy its SKU. Product data updates the cached prices and button labels when they
 * change. A purchase response rebuilds the listeners and button wiring and reads the receipt
 * fields.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Timers;

using com.amazon.device.iap.cpt;

public class MahjongShopPopupAmazon : MonoBehaviour {
	public Button[] purchaseButton;

	IAmazonIapV2 iapService;
	
	/// <summary>
	/// Entry i is paired with purchaseButton[i] and the PlayerPrefs key "Price"+i.
	/// </summary>
	private readonly string[] idAmazonConsumable = new string[] {
		"com.zaltarel.BuildBridges.levelskip",
		"com.zaltarel.BuildBridges.buytwo",
		"com.velremex.MahjongClassic2.equal3",
		"com.velremex.MahjongClassic2.shaffletiles5",
		"com.velremex.MahjongClassic2.progamerkit",
		"com.velremex.MahjongClassic2.lightpack",
		"com.velremex.MahjongClassic2.megamixpack"
	};

	private void EventHandler(PurchaseResponse args)
	{
		iapService = AmazonIapV2Impl.Instance;
		iapService.RemovePurchaseResponseListener(EventHandler);
		iapService.AddPurchaseResponseListener(EventHandler);

		for (var i = 0; i < purchaseButton.Length; i++) {
			// Copied per iteration: a for-loop variable is shared by all closures, so the delegate
			// would otherwise see i after the loop ends.
			var index = i;
			purchaseButton[i].onClick.RemoveAllListeners();
			purchaseButton[i].onClick.AddListener( delegate {
				Debug.Log("SKU = " + idAmazonConsumable[index]);
				SkuInput input = new SkuInput();
				input.Sku = idAmazonConsumable [index];
				//After the button is clicked call the Purchase method in class AmazonIapV2Impl, pass in a SkuInput object containing the sku text as arguement, store the response as a RequestOutput object.
				RequestOutput response = iapService.Purchase (input); 
				AnalytiAll.EventManager.InappItemButtonClick(idAmazonConsumable[index],"inappItemID = "+index);
			});
		}

		String requestId = args.RequestId;
		String userId = args.AmazonUserData.UserId;
		String marketplace = args.AmazonUserData.Marketplace;
		
		String receiptId = args.PurchaseReceipt.ReceiptId;
		Int64 cancelDate = args.PurchaseReceipt.CancelDate;
		Int64 purchaseDate = args.PurchaseReceipt.PurchaseDate;
		String sku = args.PurchaseReceipt.Sku;
		String productType = args.PurchaseReceipt.ProductType;
		
		String requestStatus = args.Status;
	}

	public void EventHandlerGetProductData(GetProductDataResponse productData){
		Dictionary<string, ProductData> dict = productData.ProductDataMap;
		// Looks up each SKU by its position, 0 to Count-1.
		for (int i = 0; i < dict.Count; i++) {
				string pri = PlayerPrefs.GetString ("Price" + i);
				string pri2 = dict [idAmazonConsumable [i]].Price;
				// "$" is stripped from both prices so they compare as numbers; for example,
				// "$0.99" against a stored "0.99" counts as equal and nothing is rewritten.
				pri = pri.Replace ("$", string.Empty);
				pri2 = pri2.Replace ("$", string.Empty);
				float oldPrice;
				// Before the first response nothing is stored (Start only reads defaults), so
				// TryParse fails and the price is always saved then.
				if (!float.TryParse (pri, out oldPrice) || float.Parse (pri2) != oldPrice) {
						PlayerPrefs.SetString ("Price" + i, dict [idAmazonConsumable [i]].Price);
						PlayerPrefs.Save ();
						purchaseButton [i].transform.GetChild (0).GetComponent<Text> ().text = dict [idAmazonConsumable [i]].Price.ToString ();
				}
		}
	}
	void Start() {

		for (var i = 0; i < purchaseButton.Length; i++) {
			purchaseButton[i].onClick.RemoveAllListeners();
		}

		// Defaults are shown per button until a real price has been cached.
		purchaseButton[0].transform.GetChild (0).GetComponent<Text> ().text = PlayerPrefs.GetString("Price0", "0.99");
		purchaseButton[1].transform.GetChild (0).GetComponent<Text> ().text = PlayerPrefs.GetString("Price1", "0.99");
		purchaseButton[2].transform.GetChild (0).GetComponent<Text> ().text = PlayerPrefs.GetString("Price2", "0.99");
		purchaseButton[3].transform.GetChild (0).GetComponent<Text> ().text = PlayerPrefs.GetString("Price3", "3.99");
		purchaseButton[4].transform.GetChild (0).GetComponent<Text> ().text = PlayerPrefs.GetString("Price4", "3.59");
		purchaseButton[5].transform.GetChild (0).GetComponent<Text> ().text = PlayerPrefs.GetString("Price5", "2.99");
		purchaseButton[6].transform.GetChild (0).GetComponent<Text> ().text = PlayerPrefs.GetString("Price6", "8.99");

		PlayerPrefs.Save ();

		iapService = AmazonIapV2Impl.Instance;
		//Ensure registration of listeners only happens once by removing any previously added listeners.
		iapService.RemovePurchaseResponseListener(EventHandler);
		iapService.RemoveGetProductDataResponseListener(EventHandlerGetProductData);
		iapService.AddPurchaseResponseListener(EventHandler);
		iapService.AddGetProductDataResponseListener(EventHandlerGetProductData);

		AnalytiAll.EventManager.InappShopButtonClick ();
		SkusInput skusInput = new SkusInput();
		skusInput.Skus = new List<String>();
		for (var i = 0; i < purchaseButton.Length; i++) {
			skusInput.Skus.Add (idAmazonConsumable [i]);
		}
		// The prices come back through EventHandlerGetProductData, registered above.
		RequestOutput response1 = iapService.GetProductData (skusInput); 

		for (var i = 0; i < purchaseButton.Length; i++) {
			var index = i;
			purchaseButton[i].onClick.RemoveAllListeners();
			purchaseButton[i].onClick.AddListener( delegate {
				Debug.Log("SKU = " + idAmazonConsumable[index]);
				SkuInput input = new SkuInput();
				input.Sku = idAmazonConsumable [index].ToString ();
				//After the button is clicked call the Purchase method in class AmazonIapV2Impl, pass in a SkuInput object containing the sku text as arguement, store the response as a RequestOutput object.
				RequestOutput response = iapService.Purchase (input); 
				AnalytiAll.EventManager.InappItemButtonClick(idAmazonConsumable[index],"inappItemID = "+index);
			});
		}
	}
	
	void Update () {
	}
}
