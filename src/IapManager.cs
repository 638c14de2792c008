/*
 * Keeps the game's purchase state in PlayerPrefs, one int per product id, where any non-zero value
 * means bought, and sends purchase, price and restore requests to
 * PluginManager.Instance.iapPlugin. Awake makes the first instance persistent, fills allGoods and
 * subscribes private handlers to PluginManager's events. Those handlers record purchases and
 * restored ids through SetBuy, clear allGoods and cache prices. CheckRights answers from allGoods,
 * so once the list is emptied every query returns true, while the other checks read PlayerPrefs
 * directly. Product keys go through GetIAPID before any lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class IapManager : MonoBehaviour {

    /// <summary>
    /// Assigned only in Awake; AddComponent in the getter runs Awake at once, so the new component
    /// is both returned and stored.
    /// </summary>
    private static IapManager _inst;
    /// <summary>
    /// Products still to be unlocked: filled by InitGoods and emptied after any purchase success or
    /// restore query.
    /// </summary>
    private List<Goods> allGoods = new List<Goods>();

    public static IapManager instance {
        get
        {
            // On first access with no instance, the getter builds a persistent "[IapManager]"
            // object. The setter can also replace the stored instance directly.
            if (_inst == null) {
                GameObject iapManager = new GameObject("[IapManager]");
                return iapManager.AddComponent<IapManager>();
            }
            return _inst; 
        }
        set 
        { 
            _inst = value;
        }
    }

    /// <summary>
    /// Invoked by SetBuy after each recorded purchase or restored id; null means nobody is
    /// listening.
    /// </summary>
    public UnityEngine.Events.UnityAction onPurchaseItemsSuccess;

    /// <summary>
    /// Prices keyed by product id as delivered through OnIAPInfoGeted. It is created at the end of
    /// Awake and must exist before GetIAPPrice runs.
    /// </summary>
    private Dictionary<string, string> prices;

    #region Const Value
    public const string IAPID_FULLVERSION = "IAPID_FULLVERSION";
    #endregion

    /// <summary>
    /// True only when the full-version id is marked bought in PlayerPrefs.
    /// </summary>
    public bool CheckADRights()  // true有权限,false没权限
    {
        string iapId = GetIAPID(IAPID_FULLVERSION);
        if (IsBuy(iapId)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Scans allGoods for an entry of this type whose itemIdx equals idx + 1 and returns false on a
    /// match, true otherwise. With the default idx of -1 it matches itemIdx 0, and an empty list
    /// gives true for every query.
    /// </summary>
    public bool CheckRights(ItemType type, int idx = -1)  // true有权限,false没权限
    {
        foreach (Goods goods in allGoods) {
            if (goods.type == type && goods.itemIdx == idx + 1) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Uses the same match as CheckRights. On a hit it drops the entry, stores 1 under the key
    /// type_itemIdx (for example eAll_0 when itemIdx is 0) and returns true; otherwise it returns
    /// false.
    /// </summary>
    public bool SetRights(ItemType type, int idx = -1)  // true购买成功,false购买失败
    {
        foreach (Goods goods in allGoods) {
            if (goods.type == type && goods.itemIdx == idx + 1) {
                // Returning straight after Remove keeps the foreach from advancing over the
                // changed list, which would throw.
                allGoods.Remove(goods);
                PlayerPrefs.SetInt(type.ToString() + "_" + goods.itemIdx.ToString(), 1);
                print("SetRights for " + type.ToString() + "_" + goods.itemIdx.ToString());
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Resolves the key through GetIAPID, so a price exists only after the plugin has answered
    /// GetIAPInfo for that id.
    /// </summary>
    public string GetIAPPrice(string iapKey) {
        string id = GetIAPID(iapKey);
        if (prices.ContainsKey(id)) {
            return prices[id];
        }
        return "";
    }

    /// <summary>
    /// Only IAPID_FULLVERSION maps to an id ("1"); every other key yields an empty string.
    /// </summary>
    public string GetIAPID(string key) {
        string iapId = "";

        if (key == IAPID_FULLVERSION)
            iapId = "1";
            
        return iapId;
    }

    public void GetIAPInfo() {
        // The price arrives later through OnIAPInfoGeted, not as a return value.
        PluginManager.Instance.iapPlugin.GetIAPInfoById(GetIAPID(IAPID_FULLVERSION));
    }

    #region 礼包码接口
    public void CheckIAP() {
        PluginManager.Instance.iapPlugin.CheckIAP();
    }
    public void UseRedemptionCode(string code) {
        PluginManager.Instance.iapPlugin.UseRedemptionCode(code);
    }
    #endregion

    public void CopyToClip(string msg) {
        PluginManager.Instance.iapPlugin.CopyToClip(msg);
    }

    public bool SwitchState(string switchName) {
        return PluginManager.Instance.iapPlugin.SwitchState(switchName);
    }

    public bool GoWechat() {
        return PluginManager.Instance.iapPlugin.GoWechat();
    }

    #region 购买总开关
    /// <summary>
    /// Does nothing if the full version is already recorded. Otherwise it starts a managed purchase
    /// of the full-version id with the numeric argument 1 and empty title strings.
    /// </summary>
    public void BuyAll() {
        string iapId = GetIAPID(IAPID_FULLVERSION);
        if (IsBuy(iapId))
            return;
        PluginManager.Instance.iapPlugin.PurchaseById(iapId, SkuType.Managed, 1, "", "");
    }
    #endregion

    #region 单个购买
    public void BuyItems()
    {
    }
    #endregion

    #region 解锁全版本
    /// <summary>
    /// Does nothing if the full version is already recorded. Otherwise it starts a managed purchase
    /// of that id with the numeric argument 6 and its title text.
    /// </summary>
    public void BuyFullVersion() {
        string iapId = GetIAPID(IAPID_FULLVERSION);
        if (IsBuy(iapId))
            return;
        PluginManager.Instance.iapPlugin.PurchaseById(iapId, SkuType.Managed, 6, "解锁冰淇淋店", "解锁冰淇淋店");
    }

    public bool isBuyFullversion() {
        string id = GetIAPID(IAPID_FULLVERSION);
        return IsBuy(id);
    }
    #endregion

    #region 单项购买
    /// <summary>
    /// Skips the request if either the full version or the resolved id is already recorded.
    /// Otherwise it chooses the request by the id's text, "2" to "6"; any other id sends nothing.
    /// </summary>
    public void BuyItem(string iapid) {
        string id = GetIAPID(iapid);
        string IAPIDFULLVERSION = GetIAPID(IAPID_FULLVERSION);
        if (IsBuy(IAPIDFULLVERSION) || IsBuy(id))
            return;
        if (id == "2")
            PluginManager.Instance.iapPlugin.PurchaseById(id, SkuType.Managed, 3, "解锁分数", "解锁分数");
        else if (id == "3")
            PluginManager.Instance.iapPlugin.PurchaseById(id, SkuType.Managed, 3, "解锁线", "解锁线");
        else if (id == "4")
            PluginManager.Instance.iapPlugin.PurchaseById(id, SkuType.Managed, 3, "解锁图案", "解锁图案");
        else if (id == "5")
            PluginManager.Instance.iapPlugin.PurchaseById(id, SkuType.Managed, 3, "解锁比较", "解锁比较");
        else if (id == "6")
            PluginManager.Instance.iapPlugin.PurchaseById(id, SkuType.Managed, 3, "解锁逻辑", "解锁逻辑");
    }

    public bool isBuyItem(string iapID) {
        var id = GetIAPID(iapID);
        return IsBuy(id);
    }
    #endregion

    #region 解除强制广告
    public void BuyNoads() {
        string iapId = string.Empty;
        if (IsBuy(iapId))
            return;
        PluginManager.Instance.iapPlugin.PurchaseById(iapId, SkuType.Managed, 6, "移除强制广告", "付费6元移除强制广告");
    }
    public bool isBuyNoads() {
        string iapId = string.Empty;
        return IsBuy(iapId);
    }
    #endregion


    /// <summary>
    /// restore purchase.
    /// </summary>
    public void Restore() {
        // Results come back through OnRestoreQuerySuccess and the other restore handlers
        // subscribed in InitIapCallback.
        PluginManager.Instance.iapPlugin.RestoreAllPurchases();
    }

    /// <summary>
    /// A second IapManager destroys its own GameObject and leaves the first in place. Goods and
    /// callbacks are set up once, only on the surviving instance.
    /// </summary>
    private void Awake() {
        if (_inst != null) {
            Destroy(this.gameObject);
            return;
        }

        _inst = this;
        DontDestroyOnLoad(this.gameObject);

        InitGoods();
        InitIapCallback();

        prices = new Dictionary<string, string>();
    }

    /// <summary>
    /// Rebuilds allGoods: empty when the full version is recorded, otherwise a single eAll entry
    /// for the full-version id.
    /// </summary>
    void InitGoods() {
        string iapId = GetIAPID(IAPID_FULLVERSION);
        allGoods.Clear();
        if (IsBuy(iapId))
            return;

        Goods goods = new Goods(ItemType.eAll, -1, GetIAPID(IAPID_FULLVERSION), false);
        allGoods.Add(goods);
    }

    /// <summary>
    /// Touching PluginManager.Instance here creates that manager if it does not exist yet. Handlers
    /// are only ever added, so they stay bound for the life of this persistent object.
    /// </summary>
    void InitIapCallback()
    {
        PluginManager.Instance.OnIAPInfoGetedEvent += OnIAPInfoGeted;

        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSuccess;
        PluginManager.Instance.OnPurchaseFailedEvent += OnPurchaseFailed;

        PluginManager.Instance.OnRestoreFailedEvent += OnRestoreFailed;
        PluginManager.Instance.OnRestoreQuerySuccessEvent += OnRestoreQuerySuccess;
        PluginManager.Instance.OnRestoreSuccessEvent += OnRestoreSuccess;
        PluginManager.Instance.OnRestoreCancelledEvent += OnRestoreCancelled;

        PluginManager.Instance.OnNoRestoreEvent += OnNoRestore;

        PluginManager.Instance.OnStartIapEvent += OnProductRequestBegin;
        PluginManager.Instance.OnEndIapEvent += OnProductRequestEnd;

        PluginManager.Instance.OnProductsNotReadyEvent += OnProductsNotReady;
    }
    #region IpaManager_Internal
    /// <summary>
    /// Any non-zero stored value counts as bought; a missing key reads as 0.
    /// </summary>
    private bool IsBuy(string iapId) {
        bool isBuy = false;
        if (PlayerPrefs.GetInt(iapId, 0) == 0)
        {
            isBuy = false;
        }
        else
        {
            isBuy = true;
        }

        return isBuy;
    }
    /// <summary>
    /// Stores 1 first and notifies listeners afterwards, so subscribers already see IsBuy return
    /// true.
    /// </summary>
    private void SetBuy(string iapId) {
        PlayerPrefs.SetInt(iapId, 1);
        if (onPurchaseItemsSuccess != null) onPurchaseItemsSuccess.Invoke();
    }
    #endregion

    #region IapAction
    private void OnIAPInfoGeted(string iapID, string price)
    {
        Debug.Log("unity iap: " + iapID + ", price: " + price);
        // Overwrites any earlier price for the same id.
        prices[iapID] = price;
    }

    /// <summary>
    /// Clearing allGoods makes CheckRights return true for every query from now on, whichever id
    /// was bought.
    /// </summary>
    private void OnPurchaseSuccess(string iapId)
    {
        SetBuy(iapId);
        allGoods.Clear();
    }

    private void OnPurchaseFailed(string iapId)
    {
    }

    private void OnPurchaseCancelled(string iapId)
    {
    }

    private void OnRestoreFailed(string iapId)
    {
    }

    /// <summary>
    /// A null or empty array records nothing but still clears allGoods. Each id goes through
    /// SetBuy, so onPurchaseItemsSuccess fires once per id; for ["1"] the full version becomes
    /// bought.
    /// </summary>
    private void OnRestoreQuerySuccess(string[] iapIds)
    {
        Debug.Log("恢复购买成功");
        if (iapIds != null && iapIds.Length != 0)
        {
            for (int i = 0; i < iapIds.Length; i++)
            {
                var iapId = iapIds[i];
                SetBuy(iapId);
            }
        }
        allGoods.Clear();
    }

    private void OnRestoreSuccess(string iapId)
    {
        Debug.Log("恢复购买成功！");
    }

    private void OnRestoreCancelled(string iapId)
    {
    }

    private void OnNoRestore()
    {
    }

    private void OnProductRequestBegin()
    {
    }

    private void OnProductRequestEnd()
    {
    }

    private void OnProductsNotReady()
    {
    }
    #endregion
}
