// Stand-in for the publisher's billing bridge (a Java plug-in on a phone). It answers the game's object that
// SetGameObjectNameForIAP named, as the bridge does, and it answers unpaid: purchases fail, nothing is restored and no
// redemption code is taken. Only a test's own call may set paid. The publisher's remote switches are all off until the
// host turns one on.
using System.Collections.Generic;
using UnityEngine;

public enum SkuType { Managed }

public class IAPScript
{
    public static bool paid;
    public static HashSet<string> switches = new HashSet<string>();
    public static string clipboard;
    List<string> bought = new List<string>();
    string gameObjectName;

    public void SetGameObjectNameForIAP(string name) { gameObjectName = name; }

    void Answer(string method, string message) { GameObject.Find(gameObjectName).SendMessage(method, message); }

    public void PurchaseById(string productId, SkuType type, int price, string title, string description)
    {
        Debug.Log("billing: buy " + productId + " for " + price + (paid ? ", paid" : ", not paid"));
        if (paid) bought.Add(productId);
        Answer(paid ? "OnPurchaseSuccess" : "OnPurchaseFailed", "{\"product_id\":\"" + productId + "\"}");
    }

    public void RestoreAllPurchases()
    {
        Debug.Log("billing: restore " + bought.Count + " purchases");
        if (bought.Count == 0) Answer("OnNoRestore", "");
        else Answer("OnRestoreQuerySuccess", "{\"product_ids\":[\"" + string.Join("\",\"", bought) + "\"]}");
    }

    public void UseRedemptionCode(string code) { Debug.Log("billing: redemption code " + code + " refused"); }
    public void GetIAPInfoById(string productId) { Answer("OnProductsNotReady", ""); }
    public void CheckIAP() { Debug.Log("billing: no gifts"); }
    public bool SwitchState(string switchName) { return switches.Contains(switchName); }

    public void CopyToClip(string text)
    {
        clipboard = text;
        Debug.Log("clipboard: " + text);
    }

    public bool GoWechat()
    {
        Application.OpenURL("weixin://");
        return true;
    }
}
