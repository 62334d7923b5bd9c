/*
 * Checks the shop's prices and the analytics calls the game makes to the native side. The host
 * prints each native call as a line of text, so the tests capture console output with Play.Logged
 * and keep only the lines with the analytics package prefix through Android. The last test clears
 * a private static field by reflection so that calls made before StartApp can be observed.
 */
using System;
using System.Linq;
using System.Reflection;
using AnalytiAll;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    static string[] Android(string log)
    {
        // Trimming before the prefix check handles indentation and a carriage return left over
        // from splitting on '\n' alone.
        return log.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("com.am.analytics.")).ToArray();
    }

    static string Price(int i) { return Play.Find("buy" + i).GetComponentInChildren<Text>().text; }

    [Fact]
    public void ShopShowsStorePricesAndReportsAPurchaseClick()
    {
        // Opening the shop writes store prices into the buttons and caches them under Price plus
        // the index; clicking buy1 logs its SKU and an item-click event with inappItemID 1, after
        // the app-start and shop-click events.
        string log = Play.Logged(() => { Play.Start("Shop"); Play.Do("click buy1"); });
        Assert.Equal("$1.99", Price(1));
        Assert.Equal("$7.99", Price(6));
        Assert.Equal("$1.99", PlayerPrefs.GetString("Price1"));
        Assert.Contains("SKU = com.zaltarel.BuildBridges.buytwo", log);
        Assert.Equal(new[] {
            "com.am.analytics.LifecycleListener.onApplicationStart(null)",
            "com.am.analytics.EventGenerator.generateInAppShopButtonClickEvent()",
            "com.am.analytics.EventGenerator.generateInAppItemButtonClickEvent(com.zaltarel.BuildBridges.buytwo, inappItemID = 1)",
        }, Android(log));
    }

    [Fact]
    public void CachedPriceMatchingTheStoreIsLeftAlone()
    {
        Play.Start("Shop");
        // Both cached prices are changed before Shop is reloaded without a restart, so PlayerPrefs
        // keep them; Price0 stays 0.99 on screen and in prefs, while Price1 is replaced by the
        // store's $1.99.
        PlayerPrefs.SetString("Price0", "0.99");
        PlayerPrefs.SetString("Price1", "0.99");
        EngineHost.LoadScene("Shop");
        // The short wait lets the reloaded scene fill in its prices.
        Play.Do("wait 0.02");
        Assert.Equal("0.99", Price(0));
        Assert.Equal("0.99", PlayerPrefs.GetString("Price0"));
        Assert.Equal("$1.99", Price(1));
        Assert.Equal("$1.99", PlayerPrefs.GetString("Price1"));
    }

    [Fact]
    public void PauseAndResumeReachTheAndroidSide()
    {
        Play.Start("Menu");
        // A pause message to the camera maps to onApplicationStop, and the resume message maps to
        // onApplicationStart(null).
        string log = Play.Logged(() => Play.Do("send \"Main Camera\" OnApplicationPause true", "send \"Main Camera\" OnApplicationPause false"));
        Assert.Equal(new[] {
            "com.am.analytics.LifecycleListener.onApplicationStop()",
            "com.am.analytics.LifecycleListener.onApplicationStart(null)",
        }, Android(log));
    }

    [Fact]
    public void EventsAreDroppedBeforeStartAppAndSentAfter()
    {
        // Setting eventGenerator to null returns the native wrapper to its state before StartApp,
        // whatever earlier tests did.
        typeof(NativeInfo).GetField("eventGenerator", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Action all = () =>
        {
            NativeInfo.startScene(2, "Menu");
            NativeInfo.buttonClick("Play");
            NativeInfo.lootAppend("coin", 3);
            NativeInfo.lootConsume("coin", 2, "skip");
            NativeInfo.startLevel("L1", "classic");
            NativeInfo.levelWin("L1", "classic");
            NativeInfo.gameOver("classic");
            NativeInfo.levelLose("L1", "classic");
            NativeInfo.inappShopButtonClick();
            NativeInfo.inappItemButtonClick("sku", "id");
            NativeInfo.inappPurchaseCompleted("sku");
            NativeInfo.inappPurchaseFailed("sku");
            NativeInfo.inappPurchaseCancelled("sku");
            NativeInfo.inappPurchaseRefunded("sku");
            NativeInfo.inappPurchaseRestored(true);
            NativeInfo.Custom("x");
        };
        // Before StartApp, every one of these calls prints nothing.
        Assert.Equal("", Play.Logged(all));
        NativeInfo.StartApp();
        // After StartApp the same calls each log one generate line in call order; LootConsume puts
        // its reason before the count.
        Assert.Equal(new[] {
            "StartSceneEvent(2, Menu)", "ButtonClickEvent(Play)", "LootAppendEvent(coin, 3)", "LootConsumeEvent(coin, skip, 2)",
            "StartLevelEvent(L1, classic)", "WinLevelEvent(L1, classic)", "GameOverEvent(classic)", "LevelLoseEvent(L1, classic)",
            "InAppShopButtonClickEvent()", "InAppItemButtonClickEvent(sku, id)", "InAppPurchaseCompletedEvent(sku)",
            "InAppPurchaseFailedEvent(sku)", "InAppPurchaseCanceledEvent(sku)", "InAppPurchaseRefundedEvent(sku)",
            "InAppPurchaseRestoredEvent(True)", "CustomEvent(x)",
        }.Select(e => "com.am.analytics.EventGenerator.generate" + e), Android(Play.Logged(all)));
    }
}
