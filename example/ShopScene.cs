// The example host's Shop scene: the shop popup with its seven purchase buttons, and the store
// stand-in opened with a price for each SKU the popup sells.
using System.Collections.Generic;
using com.amazon.device.iap.cpt;
using UnityEngine;
using UnityEngine.UI;

public static class ShopScene
{
    public static void Register()
    {
        EngineHost.RegisterScene("Shop", Shop);
    }

    static void Shop()
    {
        AmazonIapV2Impl.Open(new Dictionary<string, string>
        {
            ["com.zaltarel.BuildBridges.levelskip"] = "$0.99",
            ["com.zaltarel.BuildBridges.buytwo"] = "$1.99",
            ["com.velremex.MahjongClassic2.equal3"] = "$0.99",
            ["com.velremex.MahjongClassic2.shaffletiles5"] = "$3.99",
            ["com.velremex.MahjongClassic2.progamerkit"] = "$2.99",
            ["com.velremex.MahjongClassic2.lightpack"] = "$2.99",
            ["com.velremex.MahjongClassic2.megamixpack"] = "$7.99",
        });
        AmazonIapV2Impl.Instance.AddPurchaseResponseListener(r => Debug.Log("store: purchase " + r.RequestId + " " + r.Status));
        // The popup has no scene script of its own: the plain base one sizes the camera and starts the application.
        Art.Camera<MScene>();
        GameObject shop = Art.Obj("shop");
        var popup = shop.AddComponent<MahjongShopPopupAmazon>();
        popup.purchaseButton = new Button[7];
        for (int i = 0; i < 7; i++)
        {
            GameObject b = Art.Obj("buy" + i, shop.transform, 1.5f * i - 4.5f);
            Art.Obj("Text", b.transform).AddComponent<Text>();
            popup.purchaseButton[i] = b.AddComponent<Button>();
        }
    }
}
