// Stand-in for the native ad plugin bridge: no ad is ever loaded; show and hide requests are logged and kept as state.
using UnityEngine;

public class AdAdapter
{
    public enum POSITION { BOTTOM_CENTER }

    public enum AdType { None }

    static AdAdapter instance;

    public static AdAdapter getInstance()
    {
        if (instance == null)
        {
            instance = new AdAdapter();
        }
        return instance;
    }

    /// <summary>
    /// The object the native side would call back; no ad is loaded, so none is sent.
    /// </summary>
    public string gameObjectName { get; private set; }
    public bool nativeIconAdShown { get; private set; }

    public void setGameObjectName(string name)
    {
        gameObjectName = name;
    }

    public void showBanner(POSITION position, string eventType)
    {
        Debug.Log("AdAdapter.showBanner " + position + " " + eventType);
    }

    public void hideBanner()
    {
        Debug.Log("AdAdapter.hideBanner");
    }

    public void showNativeIconAd(string eventType, int x, int y, int width, int height)
    {
        Debug.Log("AdAdapter.showNativeIconAd " + eventType + " " + x + "," + y + " " + width + "x" + height);
        nativeIconAdShown = true;
    }

    public void hideNativeIconAd()
    {
        Debug.Log("AdAdapter.hideNativeIconAd");
        nativeIconAdShown = false;
    }

    public void showNativeAd(string eventType)
    {
        Debug.Log("AdAdapter.showNativeAd " + eventType);
    }

    public void showNativeAd2(string eventType, int x, int y, int width, int height)
    {
        Debug.Log("AdAdapter.showNativeAd2 " + eventType + " " + x + "," + y + " " + width + "x" + height);
    }

    public void showNativeAd3(string eventType)
    {
        Debug.Log("AdAdapter.showNativeAd3 " + eventType);
    }

    public void hideNativeAd()
    {
        Debug.Log("AdAdapter.hideNativeAd");
    }

    public void setNativeAdSize(int width, int height)
    {
        Debug.Log("AdAdapter.setNativeAdSize " + width + "x" + height);
    }

    public AdType hasRewardAd(string eventType)
    {
        return AdType.None;
    }

    public void showRewardAd(string eventType)
    {
        Debug.Log("AdAdapter.showRewardAd " + eventType);
    }

    public void showInterstitial(string eventType)
    {
        Debug.Log("AdAdapter.showInterstitial " + eventType);
    }

    public void showInterstitialVideoAd(string eventType)
    {
        Debug.Log("AdAdapter.showInterstitialVideoAd " + eventType);
    }

    public void closeAd(string eventType)
    {
        Debug.Log("AdAdapter.closeAd " + eventType);
    }

    public bool includeAd()
    {
        return false;
    }

    public bool adRemoved()
    {
        return false;
    }

    public bool showAdTip()
    {
        return false;
    }

    public float getNoAdAmount()
    {
        return 0f;
    }

    public float getPayAmount()
    {
        return 0f;
    }
}
