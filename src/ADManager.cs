/*
 * Routes every ad request and ad-related query to AdAdapter through one lazily created ADManager.
 * Each public method first checks that the game runs on Android or iPhone. Anywhere else, show and
 * hide calls do nothing and queries return false or 0, so AdAdapter is only reached on those two
 * platforms. Apart from the cached instance, the class keeps no state.
 */
using UnityEngine;
public class ADManager
{
    private static ADManager _instance;
    public static ADManager instance
    {
        get
        {
            // The object is created on the first read of instance, and every later read returns
            // that same object.
            if (_instance == null)
            {
                _instance = new ADManager();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Rect values are cast to int, which drops the fraction: a rect at x 12.9, y 40.2 with size
    /// 99.6 by 50.5 reaches the adapter as 12, 40, 99, 50.
    /// </summary>
    public void ShowNativeIconAD(Rect rect)
    {

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().showNativeIconAd("icon",(int)rect.position.x, (int)rect.position.y, (int)rect.width, (int)rect.height);
        }
    }
    /// <summary>
    /// Takes no placement name, unlike the matching show call.
    /// </summary>
    public void HideNativeIconAD()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            
            AdAdapter.getInstance().hideNativeIconAd();
        }
    }
    public void Showbanner()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The banner position and placement name are fixed here, always bottom centre under
            // "main".
            AdAdapter.getInstance().showBanner(AdAdapter.POSITION.BOTTOM_CENTER, "main");
        }
    }
    public void Hidebanner()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().hideBanner();
        }
    }
    /// <summary>
    /// Any AdType other than None counts as available; off-device the answer is always false.
    /// </summary>
    public bool HasRewardAd(string eventType = "free")
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (AdAdapter.getInstance().hasRewardAd(eventType)!= AdAdapter.AdType.None)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }
    /// <summary>
    /// Availability is checked first, so when no reward ad is ready nothing is shown, and the
    /// caller gets no signal because the method returns nothing.
    /// </summary>
    public void showRewardAd(string eventType = "free")
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (AdAdapter.getInstance().hasRewardAd(eventType) != AdAdapter.AdType.None)
            {               
                AdAdapter.getInstance().showRewardAd(eventType);
            }
        }


    }
    /// <summary>
    /// Level buttons use the "main" default, while quit buttons pass "categorypage".
    /// </summary>
    public void showInterstital(string eventType = "main")
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().showInterstitial(eventType);
        }
    }
    private void DG() {
    }
    /// <summary>
    /// This and the following queries hand back AdAdapter's answer unchanged on device, and a fixed
    /// false or 0 elsewhere.
    /// </summary>
    public bool IncludeAd()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            return AdAdapter.getInstance().includeAd();
        } else {
            return false;
        }
    }

    public bool AdRemoved()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            return AdAdapter.getInstance().adRemoved();
        } else {
            return false;
        }

    }

    public bool ShowAdTip()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            return AdAdapter.getInstance().showAdTip();
        } else {
            return false;
        }
    }

    public float GetNoAdAmount()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            return AdAdapter.getInstance().getNoAdAmount();
        } else {
            return 0f;
        }
    }

    public float GetPayAmount()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            return AdAdapter.getInstance().getPayAmount();
        } else {
            return 0f;
        }
    }

    /** Show native advertising */
    public void ShowNativeAd(string eventType)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            AdAdapter.getInstance().showNativeAd(eventType);
        }
    }

    /** Show native advertising */
    public void ShowNativeAd2(string eventType, Rect rect)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            // The rect is truncated to ints as in ShowNativeIconAD and sent along with the event
            // type.
            AdAdapter.getInstance().showNativeAd2(eventType, (int)rect.position.x, (int)rect.position.y, (int)rect.width, (int)rect.height);
        }
    }

    /** Show native advertising */
    public void ShowNativeAd3(string eventType)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            AdAdapter.getInstance().showNativeAd3(eventType);
        }
    }

    /// <summary>
    /// Takes no event type, so it cannot pick one native ad among several.
    /// </summary>
    public void HideNativeAd()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            AdAdapter.getInstance().hideNativeAd();
        }
    }

    /** Show interstitial video ad. */
    public void ShowInterstitialVideoAd(string eventType = "main")
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            AdAdapter.getInstance().showInterstitialVideoAd(eventType);
        }

    }

    /** Close an ad. */
    public void CloseAd(string eventType)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            // Only forwards the event type; what gets closed is decided by AdAdapter.
            AdAdapter.getInstance().closeAd(eventType);
        }
    }

    /** Set native advertising size. */
    public void SetNativeAdSize(int w, int h)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            // Width and height are already ints and pass through without conversion.
            AdAdapter.getInstance().setNativeAdSize(w, h);
        }
    }
}
