/*
 * Wraps the AdAdapter ad plugin in a lazily created singleton, so game code can ask for banners,
 * interstitials, reward videos and native ads without checking the platform itself. Every public
 * method first tests whether the app runs on Android or iOS. On any other platform, show and hide
 * calls do nothing, boolean queries return false and amount queries return 0. Callers reach it
 * through ADManager.instance, and each method forwards to AdAdapter.getInstance() with its
 * arguments, turning Rect values into whole-pixel ints where needed.
 */
using UnityEngine;
using UnityEngine.UI;
public class ADManager
{
    /// <summary>
    /// Backing field for the singleton; it stays null until instance is first read.
    /// </summary>
    private static ADManager _instance = null;
    public static ADManager instance
    {
        // Creates the single object on the first read and returns that same object afterwards. It
        // is a plain class rather than a MonoBehaviour, so it needs no scene object.
        get
        {
            if (_instance == null)
            {
                _instance = new ADManager();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Sends the rect to the icon ad under the fixed slot name "icon". The int casts truncate
    /// toward zero, so a rect at x 12.7 with width 80.9 is passed as 12 and 80.
    /// </summary>
    public void ShowNativeIconAD(Rect rect)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)

        {
            AdAdapter.getInstance().showNativeIconAd("icon", (int)rect.position.x, (int)rect.position.y, (int)rect.width, (int)rect.height);
        }
    }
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
            // The banner always goes to the bottom centre under the "main" slot; callers cannot
            // choose its position.
            AdAdapter.getInstance().showBanner(AdAdapter.POSITION.POSITION_BOTTOM_CENTER, "main");
        }
    }
    public void Hidebanner()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }
    /// <summary>
    /// Any AdType other than AD_TYPE_NONE counts as a ready reward ad for eventType. Non-mobile
    /// platforms always get false.
    /// </summary>
    public bool HasRewardAd(string eventType = "free")
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (AdAdapter.getInstance().hasRewardAd(eventType) != AdAdapter.AdType.AD_TYPE_NONE)
            {
                return true;
            }
            return false;
        }
        else { return false; }

    }
    /// <summary>
    /// Availability is checked before showing. When no ad is ready, the call does nothing and the
    /// adapter's show method is never reached.
    /// </summary>
    public void showRewardAd(string eventType = "free")
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (AdAdapter.getInstance().hasRewardAd(eventType) != AdAdapter.AdType.AD_TYPE_NONE)
            {
                AdAdapter.getInstance().showRewardAd(eventType);
            }
        }
    }
    /// <summary>
    /// Unlike showRewardAd, this does no availability check; the request goes straight to the
    /// adapter for the given slot, "main" by default.
    /// </summary>
    public void showInterstital(string eventType = "main")
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().showInterstitial(eventType);
        }
    }
    void DG() { }
    /// <summary>
    /// The &amp;&amp; short-circuits, so off-device the adapter is never touched and the result is
    /// false; AdRemoved and ShowAdTip follow the same pattern.
    /// </summary>
    public bool IncludeAd()
    {
        return (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) && AdAdapter.getInstance().includeAd();
    }
    public bool AdRemoved()
    {
        return (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) && AdAdapter.getInstance().adRemoved();
    }
    public bool ShowAdTip()
    {
        return (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) && AdAdapter.getInstance().showAdTip();
    }
    /// <summary>
    /// The shops build their remove-ads text from this value, so off-device that text shows a price
    /// of 0.
    /// </summary>
    public float GetNoAdAmount()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return AdAdapter.getInstance().getNoAdAmount();
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Same pattern as GetNoAdAmount, but for the adapter's pay amount; returns 0 off-device.
    /// </summary>
    public float GetPayAmount()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return AdAdapter.getInstance().getPayAmount();
        }
        else
        {
            return 0;
        }
    }
    public void ShowNativeAd(string eventType)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().showNativeAd(eventType);
        }
    }
    /// <summary>
    /// Variant that takes an explicit screen rect, truncated to ints the same way as in
    /// ShowNativeIconAD.
    /// </summary>
    public void ShowNativeAd2(string eventType, Rect rect)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().showNativeAd2(eventType, (int)rect.position.x, (int)rect.position.y, (int)rect.width, (int)rect.height);
        }
    }
    public void ShowNativeAd3(string eventType)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().showNativeAd3(eventType);
        }
    }
    public void HideNativeAd()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().hideNativeAd();
        }
    }
    public void ShowInterstitialVideoAd(string eventType="main")
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().showInterstitialVideoAd(eventType);
        }
    }
    public void CloseAd(string eventType)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().closeAd(eventType);
        }
    }
    /// <summary>
    /// Width and height reach the adapter unchanged; no range check happens here.
    /// </summary>
    public void SetNativeAdSize(int w, int h)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().setNativeAdSize(w, h);
        }
    }
}
