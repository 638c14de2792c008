// Stand-in for the publisher's ad bridge (a Java plug-in on a phone): it logs the ads a phone would show, and answers a
// watched reward video through the game's object that setGameObjectName named, as the bridge does. No publisher
// settings can be had here: ads are included, not removed, with no tip and no amounts.
using UnityEngine;

public class AdAdapter
{
    public enum POSITION { POSITION_BOTTOM_CENTER }
    public enum AdType { AD_TYPE_NONE, AD_TYPE_VIDEO }

    static AdAdapter instance = new AdAdapter();
    string gameObjectName;

    public static AdAdapter getInstance() { return instance; }
    public void setGameObjectName(string name) { gameObjectName = name; }
    public void showBanner(POSITION position, string eventType) { Debug.Log("ad: banner " + eventType); }
    public void showNativeIconAd(string eventType, int x, int y, int width, int height) { Debug.Log("ad: native icon " + eventType); }
    public void hideNativeIconAd() { Debug.Log("ad: native icon hidden"); }
    public AdType hasRewardAd(string eventType) { return AdType.AD_TYPE_VIDEO; }
    public void showRewardAd(string eventType)
    {
        Debug.Log("ad: reward video " + eventType);
        GameObject.Find(gameObjectName).SendMessage("OnAdVideoReward", "{\"event_type\":\"" + eventType + "\"}");
        GameObject.Find(gameObjectName).SendMessage("OnAdVideoClose", "{\"event_type\":\"" + eventType + "\"}");
    }
    public void showInterstitial(string eventType) { Debug.Log("ad: interstitial " + eventType); }
    public void showInterstitialVideoAd(string eventType) { Debug.Log("ad: interstitial video " + eventType); }
    public void showNativeAd(string eventType) { Debug.Log("ad: native " + eventType); }
    public void showNativeAd2(string eventType, int x, int y, int width, int height) { Debug.Log("ad: native " + eventType); }
    public void showNativeAd3(string eventType) { Debug.Log("ad: native " + eventType); }
    public void hideNativeAd() { Debug.Log("ad: native hidden"); }
    public void closeAd(string eventType) { Debug.Log("ad: closed " + eventType); }
    public void setNativeAdSize(int width, int height) { }
    public bool includeAd() { return true; }
    public bool adRemoved() { return false; }
    public bool showAdTip() { return false; }
    public float getNoAdAmount() { return 0; }
    public float getPayAmount() { return 0; }
}
