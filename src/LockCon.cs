/*
 * Lock overlay on an item. It hides itself when the full version is owned or any purchase
 * succeeds, and otherwise opens a shop choice when clicked. The click stores this transform in
 * PluginManagerAD.currentTrans, and the reward-ad events hand a transform to SetUnLock, which
 * hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockCon : MonoBehaviour {


	void Start () 
    {
        if (IapManager.instance.isBuyItem("IAPID_FULLVERSION"))
        {
            this.gameObject.SetActive(false);
        }
        // OnDestroy removes these three subscriptions. Every lock in the scene hears every
        // purchase success, whatever the item id.
        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSuccess;
        PluginManagerAD.Instance.OnAdVideoRewardEvent += SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent += SetUnLock;

        GetComponent<Button>().onClick.AddListener(() =>
        {
            PluginManagerAD.Instance.currentTrans = this.transform;
            bool canPay =  IapManager.instance.SwitchState("pay_estimate");
            bool canWatchAd =  IapManager.instance.SwitchState("incentive_ad_2");
            // Two remote switches choose the popup. Both on opens shop 1, ad only opens shop 2,
            // pay only opens shop 3, and neither shows a hint.
            if (canPay& canWatchAd)
            {
                LorroFenUIManager.instance.ShowShop1(GameObject.Find("Canvas").transform);
                
            }
            else if (!canPay & canWatchAd)
            {
                LorroFenUIManager.instance.ShowShop2(GameObject.Find("Canvas").transform);
                
            }
            else if(canPay && !canWatchAd)
            {
                LorroFenUIManager.instance.ShowShop3(GameObject.Find("Canvas").transform);
               
            }
            else if (!canPay && !canWatchAd)
            {
                PluginManager.Instance.ShowHint("即将开放，敬请期待");
            }
        });
    }
    /// <summary>
    /// Hides the transform it is given, which is not necessarily this lock; a null transform is
    /// ignored.
    /// </summary>
    private void SetUnLock(Transform trans)
    {
        if (trans != null)
        {
            trans.gameObject.SetActive(false);
        }
    }
    public void RefreshLock()
    {
        if (IapManager.instance.isBuyItem("IAPID_FULLVERSION"))
        {
            this.gameObject.SetActive(false);
        }
    }
    private void OnPurchaseSuccess(string iapid)
    {
        this.gameObject.SetActive(false);

    }
    void OnDestroy()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent -= OnPurchaseSuccess;
        PluginManagerAD.Instance.OnAdVideoRewardEvent -= SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent -= SetUnLock;
    }
}
