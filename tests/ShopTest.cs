/*
 * Tests the locks on the start menu's game types. A lock opens one of three shops, chosen by the
 * remote switches. Buying passes a parental gate that takes a birth year thirty years back. A
 * success message for a product id then removes the shop and hides the matching locks.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTest : GameTest
{
    /// <summary>The splash with these remote switches on, then the start menu it loads.</summary>
    internal static void StartMenu(string switches)
    {
        Environment.SetEnvironmentVariable("GAME_SWITCHES", switches);
        StartGame();
        Host.Run(2.2f);
    }

    internal static GameObject OpenShop(string lockName, string shop)
    {
        Host.Click("Canvas/alllock/" + lockName);
        Host.Run(0.1f);
        // With an empty shop name the lookup is for Canvas/(Clone), and the result goes unused.
        return GameObject.Find("Canvas/" + shop + "(Clone)");
    }

    static void Click(GameObject page, string path) => Host.Click(page.transform.Find(path).gameObject);

    static GameObject Gate()
    {
        Host.Run(0.1f);
        return GameObject.Find("Canvas/ParentalGate(Clone)");
    }

    static void Agree()
    {
        var gate = Gate();
        foreach (var d in (DateTime.Now.Year - 30).ToString()) Click(gate, "number/btn_" + d);
        Click(gate, "number/btn_check");
        Host.Run(0.1f);
    }

    static void Paid(string id)
    {
        GameObject.Find("[PluginManager]").SendMessage("OnPurchaseSuccess", "{\"product_id\":\"" + id + "\"}");
        Host.Run(0.1f);
    }

    /// <summary>
    /// Transform.Find reaches inactive children, which GameObject.Find does not. So a hidden lock
    /// reads false instead of failing the lookup.
    /// </summary>
    internal static bool Locked(string name) => Find<Transform>("Canvas").Find("alllock/" + name).gameObject.activeSelf;

    [Fact]
    public void FullVersionBoughtThroughGateUnlocksAllAndClosesShop()
    {
        StartMenu("pay_estimate,incentive_ad_2");
        var shop = OpenShop("lines", "UI_shop1");
        Click(shop, "btn_buy");
        Agree();
        Assert.True(Logged("IapAdapter.purchase 1 Managed 12"));
        // Agreeing only sends the purchase: the gate is already gone, but the lock stays until the
        // success message.
        Assert.True(Locked("lines"));
        Assert.True(GameObject.Find("Canvas/ParentalGate(Clone)") == null);
        Paid("1");
        Assert.True(shop == null);
        Assert.DoesNotContain(new[] { "fractions", "lines", "patterns", "comparings", "logic" }, Locked);
    }

    [Theory]
    [InlineData("pay_estimate,incentive_ad_2", "UI_shop1(Clone)")]
    [InlineData("incentive_ad_2", "UI_shop2(Clone)")]
    [InlineData("pay_estimate", "UI_shop3(Clone)")]
    [InlineData("", null)]
    public void LockOpensShopBySwitchesOrShowsHint(string switches, string shop)
    {
        // Both switches open shop1, incentive_ad_2 alone opens shop2 and pay_estimate alone opens
        // shop3. With neither, no shop opens and a toast is logged instead. The chosen type and
        // the clicked lock are recorded either way.
        StartMenu(switches);
        OpenShop("patterns", "");
        var shops = Find<Transform>("Canvas").Cast<Transform>().Select(t => t.name).Where(n => n.StartsWith("UI_shop"));
        Assert.Equal(shop == null ? new string[0] : new[] { shop }, shops);
        Assert.Equal(shop == null, Logged("Toast: 即将开放，敬请期待"));
        Assert.Equal(GameData.iapType.IAPID_Pattern, GameData.Instance.currentIapType);
        Assert.Equal("patterns", PluginManagerAD.Instance.currentTrans.name);
    }

    [Fact]
    public void SingleItemBoughtUnlocksOnlyItsLock()
    {
        StartMenu("pay_estimate");
        var shop = OpenShop("fractions", "UI_shop3");
        // The single-item button buys only this lock's type, which for fractions is id 2 at price
        // 3.
        Click(shop, "btn_buysingle");
        Agree();
        Assert.True(Logged("IapAdapter.purchase 2 Managed 3"));
        Paid("2");
        Assert.True(shop == null);
        Assert.False(Locked("fractions"));
        Assert.True(Locked("lines"));
    }

    [Fact]
    public void GateQuitBuysNothingAndKeepsShop()
    {
        StartMenu("pay_estimate");
        var shop = OpenShop("logic", "UI_shop3");
        Click(shop, "btn_buyall");
        Click(Gate(), "number/btn_quit");
        Host.Run(0.1f);
        Assert.False(Logged("IapAdapter.purchase"));
        Assert.True(GameObject.Find("Canvas/ParentalGate(Clone)") == null);
        Assert.True(shop != null);
    }

    [Fact]
    public void SavedPurchaseHidesItsLockAtStart()
    {
        // Saved purchases are PlayerPrefs keys named by product id. Id 4 is the pattern item, so
        // only its lock is hidden.
        PlayerPrefs.SetInt("4", 1);
        StartMenu("");
        Assert.False(Locked("patterns"));
        Assert.True(Locked("comparings"));
    }
}
