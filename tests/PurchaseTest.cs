/*
 * Drives the purchase manager the way the native plugin would. Callbacks are sent by name with
 * JSON payloads to the [PluginManager] object. The tests then check the log lines, PlayerPrefs
 * flags, stored prices and the isIap flag. Id 1 is the full version and ids 2 to 6 are the five
 * items; an item purchase logs price 3 and the full version logs 12.
 */
using UnityEngine;
using Xunit;

public class PurchaseTest : GameTest
{
    static void Send(string callback, string message)
    {
        // Reading the instance runs its getter before GameObject.Find looks up [PluginManager].
        // SendMessage then calls the named method there with the payload string.
        _ = IapManager.instance;
        GameObject.Find("[PluginManager]").SendMessage(callback, message);
    }

    [Fact]
    public void RequestsReachPluginAndResultsAreRecorded()
    {
        StartGame();
        Host.Run(0.9f);
        Assert.True(Logged("OnProductRequestEnd"));
        Assert.True(PluginManager.Instance.isIap);
        // isIap outlasts the request end by about a second: it is still true 0.9 s into the game
        // and false 0.2 s later.
        Host.Run(0.2f);
        Assert.False(PluginManager.Instance.isIap);
        IapManager.instance.Restore();
        Assert.True(Logged("OnNoRestore"));
        Send("OnRestoreQuerySuccess", "{\"product_ids\":[\"2\",\"5\"]}");
        // Restored ids are saved as PlayerPrefs keys holding 1. So id 2 marks the fraction item
        // bought, while id 3 was not restored and stays unbought.
        Assert.Equal(1, PlayerPrefs.GetInt("5"));
        Assert.True(IapManager.instance.isBuyItem(IapManager.IAPID_Fraction));
        Assert.False(IapManager.instance.isBuyItem(IapManager.IAPID_Line));
        Send("OnIAPInfoGeted", "{\"product_id\":\"1\",\"product_price\":\"12.00\"}");
        Assert.Equal("12.00", IapManager.instance.GetIAPPrice(IapManager.IAPID_FULLVERSION));
        IapManager.instance.BuyFullVersion();
        Assert.True(Logged("IapAdapter.purchase 1 Managed 12"));
        Assert.True(Logged("OnPurchaseFailed"));
        Assert.False(IapManager.instance.isBuyFullversion());
    }

    [Theory]
    [InlineData(IapManager.IAPID_Fraction, "2")]
    [InlineData(IapManager.IAPID_Line, "3")]
    [InlineData(IapManager.IAPID_Pattern, "4")]
    [InlineData(IapManager.IAPID_Compare, "5")]
    [InlineData(IapManager.IAPID_Logical, "6")]
    public void EachItemBuysItsOwnId(string item, string id)
    {
        IapManager.instance.BuyItem(item);
        Assert.True(Logged("IapAdapter.purchase " + id + " Managed 3"));
        Send("OnPurchaseSuccess", "{\"product_id\":\"" + id + "\"}");
        Assert.True(IapManager.instance.isBuyItem(item));
        Debug.log.Clear();
        IapManager.instance.BuyItem(item);
        Assert.False(Logged("IapAdapter.purchase"));
    }

    [Fact]
    public void FullVersionStopsFurtherPurchases()
    {
        Send("OnPurchaseSuccess", "{\"product_id\":\"1\"}");
        IapManager.instance.BuyFullVersion();
        IapManager.instance.BuyItem(IapManager.IAPID_Logical);
        Assert.False(Logged("IapAdapter.purchase"));
        Assert.True(IapManager.instance.CheckADRights());
    }

    [Fact]
    public void EmptyRestoreResultBuysNothing()
    {
        Send("OnRestoreQuerySuccess", "");
        Assert.False(Logged("Exception:"));
        Assert.False(IapManager.instance.isBuyFullversion());
    }

    [Fact]
    public void NewRequestWithinTheSecondKeepsIsIap()
    {
        Send("OnProductRequestBegin", "");
        Send("OnProductRequestEnd", "");
        Host.Run(0.5f);
        Send("OnProductRequestBegin", "");
        Host.Run(0.7f);
        Assert.True(PluginManager.Instance.isIap);
        // The second Begin, 0.5 s after the first End, keeps isIap on 1.2 s past that End. It
        // drops only 1.1 s after this End.
        Send("OnProductRequestEnd", "");
        Host.Run(1.1f);
        Assert.False(PluginManager.Instance.isIap);
    }
}
