// Stand-in for Amazon in-app purchasing (com.amazon.device.iap.cpt), a billing service this host
// cannot reach. Product data comes from a price list that the host gives; every purchase answers
// unpaid (status FAILED, empty user data and receipt).
using System.Collections.Generic;

namespace com.amazon.device.iap.cpt
{
    public delegate void PurchaseResponseDelegate(PurchaseResponse response);

    public delegate void GetProductDataResponseDelegate(GetProductDataResponse response);

    public interface IAmazonIapV2
    {
        void AddPurchaseResponseListener(PurchaseResponseDelegate listener);
        void RemovePurchaseResponseListener(PurchaseResponseDelegate listener);
        void AddGetProductDataResponseListener(GetProductDataResponseDelegate listener);
        void RemoveGetProductDataResponseListener(GetProductDataResponseDelegate listener);
        RequestOutput GetProductData(SkusInput skusInput);
        RequestOutput Purchase(SkuInput skuInput);
    }

    public class SkuInput { public string Sku; }

    public class SkusInput { public List<string> Skus; }

    public class RequestOutput { public string RequestId; }

    public class ProductData { public string Sku; public string Price; }

    public class GetProductDataResponse
    {
        public string RequestId;
        public string Status;
        public Dictionary<string, ProductData> ProductDataMap;
    }

    public class AmazonUserData { public string UserId = ""; public string Marketplace = ""; }

    public class PurchaseReceipt
    {
        public string ReceiptId = "", Sku = "", ProductType = "";
        public long CancelDate, PurchaseDate;
    }

    public class PurchaseResponse
    {
        public string RequestId, Status;
        public AmazonUserData AmazonUserData;
        public PurchaseReceipt PurchaseReceipt;
    }

    public class AmazonIapV2Impl : IAmazonIapV2
    {
        static int requests;
        readonly Dictionary<string, string> prices;
        readonly List<PurchaseResponseDelegate> purchaseListeners = new List<PurchaseResponseDelegate>();
        readonly List<GetProductDataResponseDelegate> productListeners = new List<GetProductDataResponseDelegate>();

        AmazonIapV2Impl(Dictionary<string, string> prices) { this.prices = prices; }

        public static IAmazonIapV2 Instance { get; private set; } = new AmazonIapV2Impl(new Dictionary<string, string>());

        // The host opens the store with the price of each SKU it sells.
        public static void Open(Dictionary<string, string> prices) { Instance = new AmazonIapV2Impl(prices); }

        public void AddPurchaseResponseListener(PurchaseResponseDelegate listener) { purchaseListeners.Add(listener); }
        public void RemovePurchaseResponseListener(PurchaseResponseDelegate listener) { purchaseListeners.Remove(listener); }
        public void AddGetProductDataResponseListener(GetProductDataResponseDelegate listener) { productListeners.Add(listener); }
        public void RemoveGetProductDataResponseListener(GetProductDataResponseDelegate listener) { productListeners.Remove(listener); }

        public RequestOutput GetProductData(SkusInput skusInput)
        {
            var output = new RequestOutput { RequestId = (++requests).ToString() };
            var response = new GetProductDataResponse { RequestId = output.RequestId, Status = "SUCCESSFUL", ProductDataMap = new Dictionary<string, ProductData>() };
            foreach (string sku in skusInput.Skus)
                if (prices.TryGetValue(sku, out string price)) response.ProductDataMap[sku] = new ProductData { Sku = sku, Price = price };
            foreach (GetProductDataResponseDelegate listener in productListeners.ToArray()) listener(response);
            return output;
        }

        public RequestOutput Purchase(SkuInput skuInput)
        {
            var output = new RequestOutput { RequestId = (++requests).ToString() };
            var response = new PurchaseResponse { RequestId = output.RequestId, Status = "FAILED", AmazonUserData = new AmazonUserData(), PurchaseReceipt = new PurchaseReceipt() };
            foreach (PurchaseResponseDelegate listener in purchaseListeners.ToArray()) listener(response);
            return output;
        }
    }
}
