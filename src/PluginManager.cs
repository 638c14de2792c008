/// <summary>
/// Unity add-on function plugin manager here
/// 
/// GameObject InstanceName can Set Here!!!!!!!!
/// </summary>
using UnityEngine;
using UnityEngine.SceneManagement;

using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Collections;

public class PluginManager : MonoBehaviour
{
    // 本地关闭广告标记持久化存储键
    private string keyForAdRemovedByIAP = "IsAdRemovedByIAP";
    // 是否已经移除广告（通过内购关闭广告），由本地存储决定
    private bool m_isAdRemovedByIAP;
    /// <summary>
    /// A false value is ignored, so this property can only turn the flag on. True is written to
    /// PlayerPrefs and saved immediately, and Awake reads it back on the next run.
    /// </summary>
    public bool IsAdRemovedByIAP
    {
        get
        {
            return m_isAdRemovedByIAP;
        }
        set
        {
            if(value)
            {
                m_isAdRemovedByIAP = value;
                PlayerPrefs.SetInt(keyForAdRemovedByIAP, 1);
                PlayerPrefs.Save();
            }
        }
    }

    #region network
    /// <summary>
    /// Any reachability other than NotReachable, mobile data included, counts as online.
    /// </summary>
    public static bool netAvailable
    {
        get
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
    /// <summary>
    /// True only for local area network reachability, which Unity reports for Wi-Fi or cable.
    /// </summary>
    public static bool isWifi
    {
        get
        {
            return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
    #endregion
    
    #region Share
    /// <summary>
    /// share class member
    /// </summary>
    private ShareControllerScript m_sharePlugin;
    public ShareControllerScript sharePlugin
    {
        get
        {
            // Created on first use and given this GameObject's name before it is returned.
            if (m_sharePlugin == null)
            {
                m_sharePlugin = new ShareControllerScript();
                m_sharePlugin.SetGameObjectNameForShare(gameObject.name);
            }
            return m_sharePlugin;
        }
    }
    #endregion

    private static PluginManager m_instance;
    /// <summary>
    /// On first access, builds a persistent "[PluginManager]" object. AddComponent runs Awake
    /// immediately, which stores m_instance, so later reads return the same component.
    /// </summary>
    public static PluginManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("[PluginManager]");
                return go.AddComponent<PluginManager>();
            }
            return m_instance;
        }
    }
    private void Awake()
    {
        // Unity's bool conversion treats a destroyed instance as absent, so only a live manager
        // makes a newcomer destroy itself.
        if (m_instance)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        m_instance = this;
        DontDestroyOnLoad(gameObject);

        // Any positive stored value restores the flag. It is written to the field directly because
        // the property setter only persists true.
        m_isAdRemovedByIAP = PlayerPrefs.GetInt(keyForAdRemovedByIAP, 0) > 0;
        if (!IsAdRemovedByIAP)
        {
            // The coroutine starts only while ads are not removed.
            StartCoroutine("CheckIfBannerCanShow");
        }

        // Only device builds pass the GameObject name to AnalyAdapter; the editor skips this.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            AnalyAdapter.getInstance().setGameObjectName(gameObject.name);
    }

    /// <summary>
    /// Waits in one-second steps while the active scene has build index 0 and finishes once any
    /// other scene is active. When the flag is set, it yields a single frame first and then runs
    /// the same loop.
    /// </summary>
    private IEnumerator CheckIfBannerCanShow()
    {
        if(IsAdRemovedByIAP)
        {
            yield return null;
        }
        while(SceneManager.GetActiveScene().buildIndex == 0)
        {
            yield return new WaitForSeconds(1.0f);
        }
    }

    #region IAP
    public event Action<string, string> OnIAPInfoGetedEvent;
    public event Action<string[]> OnRestoreQuerySuccessEvent;
    public event Action<string> OnRestoreSuccessEvent;
    public event Action<string> OnRestoreCancelledEvent;
    public event Action<string> OnRestoreFailedEvent;
    public event Action<string> OnPurchaseCancelledEvent;
    public event Action<string> OnPurchaseSuccessEvent;
    public event Action<string> OnPurchaseFailedEvent;
    public event Action OnNoRestoreEvent;
    public event Action OnStartIapEvent;
    public event Action OnEndIapEvent;
    public event Action OnProductsNotReadyEvent;

    /// <summary>
    /// 请求购买过程中是否正在进行（在价格获取完成时或者某些错误情况下，可视为完成）
    /// </summary>
    private bool m_isIap;
    /// <summary>
    /// True from OnProductRequestBegin until one second after OnProductRequestEnd.
    /// </summary>
    public bool isIap
    {
        get { return m_isIap;}
    }
    /// <summary>
    /// Parses the message as JSON twice, once per field, and forwards product_id and product_price
    /// if the event has subscribers; IapManager stores the pair in its price table.
    /// </summary>
    private void OnIAPInfoGeted(string message)
    {
        Debug.Log("OnIAPInfoGeted.message: " + message);
        string productId = SimpleJSON.JSON.Parse(message).AsObject["product_id"].ToString();
        string productPrice = SimpleJSON.JSON.Parse(message).AsObject["product_price"].ToString();
        if(OnIAPInfoGetedEvent != null)
        {
            OnIAPInfoGetedEvent(productId, productPrice);
        }
    }

    /// <summary>
    /// Forwards product_id if the event has subscribers; IapManager's handler then records the id
    /// as bought and clears its goods list.
    /// </summary>
    private void OnPurchaseSuccess(string message)
    {
        string productId = SimpleJSON.JSON.Parse(message).AsObject["product_id"].ToString();

        Debug.Log("OnPurchaseSuccess: " + productId);
        Debug.Log("OnPurchaseSuccessEvent: " + OnPurchaseSuccessEvent);
        if (OnPurchaseSuccessEvent != null)
        {
            OnPurchaseSuccessEvent(productId);
        }

    }

    /// <summary>
    /// Forwards only the product id; the rest of the message is dropped.
    /// </summary>
    private void OnPurchaseFailed(string message)
    {
        string productId = SimpleJSON.JSON.Parse(message).AsObject["product_id"].ToString();
        if (OnPurchaseFailedEvent != null)
        {
            OnPurchaseFailedEvent(productId);
        }
    }

    private void OnPurchaseCancelled(string message)
    {
        string productId = SimpleJSON.JSON.Parse(message).AsObject["product_id"].ToString();
        if (OnPurchaseCancelledEvent != null)
        {
            OnPurchaseCancelledEvent(productId);
        }
    }
    
    private void OnRestoreFailed(string message)
    {
        string productId = SimpleJSON.JSON.Parse(message).AsObject["product_id"].ToString();
        if (OnRestoreFailedEvent != null)
        {
            OnRestoreFailedEvent(productId);
        }
    }

    /// <summary>
    /// A null or empty message still raises the event, with null instead of an array, so
    /// subscribers must accept null; IapManager treats it as nothing to restore.
    /// </summary>
    private void OnRestoreQuerySuccess(string message)
    {
        if (string.IsNullOrEmpty(message))
        {
            if (OnRestoreQuerySuccessEvent != null)
            {
                OnRestoreQuerySuccessEvent(null);
            }
            return;
        }

        // Copies product_ids element by element through the implicit string conversion, so
        // {"product_ids":["1","3"]} becomes the two-item array ["1","3"].
        SimpleJSON.JSONArray productIdsArray = SimpleJSON.JSON.Parse(message).AsObject["product_ids"].AsArray;
        string[] productIds = new string[productIdsArray.Count];
        for (int i = 0; i < productIdsArray.Count; i++)
        {
            productIds[i] = productIdsArray[i];
        }
        if (OnRestoreQuerySuccessEvent != null)
        {
            OnRestoreQuerySuccessEvent(productIds);
        }
    }

    private void OnRestoreSuccess(string message)
    {
        string productId = SimpleJSON.JSON.Parse(message).AsObject["product_id"].ToString();
        if (OnRestoreSuccessEvent != null)
        {
            OnRestoreSuccessEvent(productId);
        }
    }

    private void OnRestoreCancelled(string message)
    {
        string productId = SimpleJSON.JSON.Parse(message).AsObject["product_id"].ToString();
        if (OnRestoreCancelledEvent != null)
        {
            OnRestoreCancelledEvent(productId);
        }
    }

    /// <summary>
    /// The message is ignored; only the signal is forwarded.
    /// </summary>
    private void OnNoRestore(string message)
    {
        if (OnNoRestoreEvent != null)
        {
            OnNoRestoreEvent();
        }
    }

    /// <summary>
    /// Cancelling a pending StopIap keeps isIap true when a new request begins within a second of
    /// the previous one ending; otherwise the old timer would clear the flag during the new
    /// request.
    /// </summary>
    private void OnProductRequestBegin(string message)
    {
        if (OnStartIapEvent != null)
        {
            OnStartIapEvent();
        }

        CancelInvoke("StopIap");
        m_isIap = true;
    }

    private void OnProductRequestEnd(string message)
    {
        if (OnEndIapEvent != null)
        {
            OnEndIapEvent();
        }
        // The flag drops one second later rather than at once, unless another request begins
        // first.
        Invoke("StopIap", 1f);
    }

    private void StopIap()
    {
        m_isIap = false;
    }

    private void OnProductsNotReady(string message)
    {
        if (OnProductsNotReadyEvent != null)
        {
            OnProductsNotReadyEvent();
        }
    }

    private IAPScript m_iapPlugin;
    public IAPScript iapPlugin
    {
        get
        {
            // Created on first use like sharePlugin; every IapManager call reaches the plugin
            // through this one instance.
            if (m_iapPlugin == null)
            {
                m_iapPlugin = new IAPScript();
                m_iapPlugin.SetGameObjectNameForIAP(gameObject.name);
            }
            return m_iapPlugin;
        }
    }

    #endregion

    #region permissiom for [6.0, +infity)
    /// <summary>
    /// permission manager.
    /// 6.0+以上提供此权限
    /// 若小于6.0以下，省略此方法
    /// </summary>
    public Action<bool> OnPermissionAction;
    private RuntimePermissionScript m_permissiom;
    public RuntimePermissionScript permissiom
    {
        get
        {
            // Created on first use and given this GameObject's name.
            if (m_permissiom == null)
            {
                m_permissiom = new RuntimePermissionScript();
                Debug.Log("permissiom: " + gameObject.name);
                m_permissiom.setGameObjectName(gameObject.name);
            }

            return m_permissiom;
        }
    }
    /// <summary>
    /// Passes the request code 100 and the second argument as they stand; the answer comes back
    /// through onPermissionGranted or onPermissionDenied.
    /// </summary>
    public void RequestPermission()
    {
        permissiom.requestRuntimePermissions(100, 8388608L);
    }
    // 调用OnPermissionAction监听方法
    private void onPermissionGranted(string requestCode)
    {
        // The request code is ignored; subscribers learn only granted (true) or denied (false).
        if (OnPermissionAction != null)
        {
            OnPermissionAction(true);
        }
    }

    private void onPermissionDenied(string requestCode)
    {
        if (OnPermissionAction != null)
        {
            OnPermissionAction(false);
        }
    }
    #endregion

    #region gameExit
    public void QuitGame()
    {
        // Calls the method named quitGame on the object returned by AndroidHelper.getObj().
        AndroidHelper.getObj().Call("quitGame");
    }
    #endregion

    #region rateus
    public event Action OnRateusSuccedEvent;
    public void OnRateusSucced()
    {
        if (OnRateusSuccedEvent != null)
        {
            OnRateusSuccedEvent();
        }
    }
    #endregion

    /// <summary>
    /// android and ios use the different plugin to show hint.
    /// </summary>
    /// <param name="msg"></param>
    public void ShowHint(string msg)
    {
        // On other platforms, the editor included, the hint is dropped silently.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            InternalAdapter.getInstance().makeToast(msg);
    }

    /// <summary>
    /// config native icon ad.
    /// </summary>
    private Rect rect = new Rect(50,40,150,150);
    /// <summary>
    /// The scheduled callback in ShowNativeIconAd() reads this flag whenever it fires, so clearing
    /// it stops the display without touching the schedule.
    /// </summary>
    private bool showIconAd = true;

    /// <summary>
    /// Shows the native icon ad.
    /// </summary>
    public void ShowNativeIconAd()
    {
        // The flag is checked when the callback fires, not when it is scheduled, so a later
        // ShowNativeIconAd(false) keeps it from showing the ad. The arguments 0, true and 30 go to
        // ScheduleManager as they stand.
        ScheduleManager.Schedule(() =>
        {
            if (showIconAd)
            {
                ADManager.instance.ShowNativeIconAD(rect);
            }
        }, 0, true, 30);
    }
    /// <summary>
    /// Sets the flag and acts at once: true shows the icon ad at rect, false hides it.
    /// </summary>
    public void ShowNativeIconAd(bool show)
    {
        if(show)
        {
            showIconAd = true;
            ADManager.instance.ShowNativeIconAD(rect);
        }
        else
        {
            showIconAd = false;
            ADManager.instance.HideNativeIconAD();
        }
    }
}
