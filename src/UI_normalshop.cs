/*
 * Remove-ads shop popup. Start fills the info text with the adapter's no-ad price, shows the
 * bought badge when the full version is owned, and subscribes to purchase and reward-ad events,
 * which OnDestroy removes. Buying needs the pay_estimate switch and then a parental gate, and
 * agreeing starts the full-version purchase. A purchase success or any reward-ad event closes the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;


public class UI_normalshop : MonoBehaviour {

    private ParentalGate parentalGate;
	void Start () {
        //获取内购价格
       transform.Find("main/txt_info").GetComponent<Text>().text = "付费" + ADManager.instance.GetNoAdAmount( ).ToString() + "元移除强制广告";
        if (IapManager.instance.isBuyFullversion())
        {
            transform.Find("buyImg").gameObject.SetActive(true);
        }
        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSucceed;
        PluginManagerAD.Instance.OnAdVideoRewardEvent += SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent += SetUnLock;
    }

    /// <summary>
    /// The transform argument is not used; any reward-ad completion closes this popup.
    /// </summary>
    private void SetUnLock(Transform trans)
    {
        this.gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public void BuyBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

        if (IapManager.instance.SwitchState("pay_estimate"))
        {
            // Each click creates a new gate under the Canvas. Whichever answer callback runs
            // removes both handlers and destroys the gate object.
            parentalGate = UIManager.instance.ShowParentalGate(GameObject.Find("Canvas").transform);
            parentalGate.onParentAgree += OnParentAgree;
            parentalGate.onParentNotAgree += OnParentNotAgree;
        }
        else
        {
            PluginManager.Instance.ShowHint("该计费暂不可用");
        }
    }
    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(gameObject);
    }
    private void OnParentAgree()
    {
        IapManager.instance.BuyFullVersion();
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }
    private void OnParentNotAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }
    // 内购ID_FULLVERSION - 6则币
    private void OnPurchaseSucceed(string iapid)
    {
        // Reports the sale to analytics with the received iapid and the fixed values 6, 1 and 6.
        AnalyAdapter.getInstance().payProp(6, iapid, 1,6);
        this.gameObject.SetActive(false);
        Destroy(gameObject);
    }
    void OnDestroy()
    {

        PluginManager.Instance.OnPurchaseSuccessEvent -= OnPurchaseSucceed;
        PluginManagerAD.Instance.OnAdVideoRewardEvent -= SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent -= SetUnLock;
    }
    public void ADBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Asks for a "free" reward ad; when it completes, the reward event reaches SetUnLock and
        // closes this popup.
        ADManager.instance.showRewardAd("free");
    }
}
