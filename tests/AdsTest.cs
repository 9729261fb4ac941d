/*
 * Checks the ad flow by sending plugin callbacks by name to the "[PluginManagerAD]" object and
 * then reading the log, the shop's lifetime and the lock state of shop items. Each reward test
 * opens a shop through ShopTest with given remote switches, clicks its ad button and simulates the
 * reward. The icon ad test counts log lines over 30 s intervals of game time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTest : GameTest
{
    /// <summary>
    /// Sends the callback with an empty string argument, then advances 0.1 s so that its effects,
    /// such as removing the shop, show up before the asserts.
    /// </summary>
    static void Reward(string callback)
    {
        GameObject.Find("[PluginManagerAD]").SendMessage(callback, "");
        Host.Run(0.1f);
    }

    [Fact]
    public void RewardHidesItsLockAndClosesShop()
    {
        ShopTest.StartMenu("pay_estimate,incentive_ad_2");
        Assert.True(Logged("AdAdapter.showBanner"));
        var shop = ShopTest.OpenShop("logic", "UI_shop1");
        Host.Click(shop.transform.Find("btn_ad").gameObject);
        // The click logs no showRewardAd, yet the simulated reward below still unlocks the item
        // that the shop was opened for.
        Assert.False(Logged("AdAdapter.showRewardAd"));
        Reward("OnAdVideoReward");
        Assert.True(shop == null);
        Assert.False(ShopTest.Locked("logic"));
        Assert.True(ShopTest.Locked("lines"));
    }

    [Fact]
    public void RewardShopClosesOnAskAndLockGoesWithOneRewardOnly()
    {
        ShopTest.StartMenu("incentive_ad_2");
        var shop = ShopTest.OpenShop("comparings", "UI_shop2");
        Host.Click(shop.transform.Find("btn_ad").gameObject);
        Host.Run(0.1f);
        Assert.True(shop == null);
        Reward("OnAdIntersitialReward");
        Assert.False(ShopTest.Locked("comparings"));
        // The interstitial reward clears currentTrans, so the later video reward has no pending
        // item: it must throw nothing and leave "lines" locked.
        Assert.True(PluginManagerAD.Instance.currentTrans == null);
        Reward("OnAdVideoReward");
        Assert.False(Logged("Exception:"));
        Assert.True(ShopTest.Locked("lines"));
    }

    [Fact]
    public void IconAdEveryThirtySecondsUntilSwitchedOff()
    {
        int Shown() => Debug.log.Count(l => l.Contains("AdAdapter.showNativeIconAd icon 220,40 150x150"));
        PluginManager.Instance.ShowNativeIconAd();
        // The first icon is logged on the call itself; at 29.9 s the count is still 1, and at 30.1
        // s a second icon has been shown.
        Host.Run(29.9f);
        Assert.Equal(1, Shown());
        Host.Run(0.2f);
        Assert.Equal(2, Shown());
        PluginManager.Instance.ShowNativeIconAd(false);
        Assert.False(AdAdapter.getInstance().nativeIconAdShown);
        // After switching off, a further 30 s adds no icon, so the count stays at 2.
        Host.Run(30f);
        Assert.Equal(2, Shown());
    }

    [Fact]
    public void AdTipCloses()
    {
        LoadScene("Start");
        LorroFenUIManager.instance.ShowADPage(Find<Transform>("Canvas"));
        Host.Click("Canvas/ADTip/btn_quit");
        Host.Run(0.1f);
        Assert.Null(GameObject.Find("Canvas/ADTip"));
    }
}
