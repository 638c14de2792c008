/*
 * Shop popup that offers either the full version or the single item named by
 * GameData.currentIapType. Start loads the item's image by its IAP id, shows the bought badge when
 * the full version is owned, and shows the price text only when ads are removed and the ad tip is
 * enabled. Both buy buttons store their choice in btnType, check the pay_estimate switch and open
 * a parental gate. On agreement, OnParentAgree buys whichever product btnType names, and a
 * purchase success reports analytics and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_shop3 : MonoBehaviour
{


    private  ParentalGate parentalGate;
	void Start () 
    {
        // The sprite path ends in the IAP id that the manager maps from currentIapType's string
        // form, under Image/shop/shop1/.
        transform.Find("single").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/shop/shop1/"+IapManager.instance.GetIAPID(GameData.Instance.currentIapType.ToString()));
        transform.Find("main/txt_info").GetComponent<Text>().text = "付费" + ADManager.instance.GetNoAdAmount().ToString() + "元移除强制广告";
        if (IapManager.instance.isBuyFullversion())
        {
            transform.Find("buyImg").gameObject.SetActive(true);
        }
        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSucceed;

        // The info text stays visible only when AdRemoved and ShowAdTip are both true. Every other
        // combination hides it, even though its text was set above.
        if (ADManager.instance.AdRemoved())
        {
            if (ADManager.instance.ShowAdTip())
            {
                transform.Find("main/txt_info").gameObject.SetActive(true);
            }else
            {
                transform.Find("main/txt_info").gameObject.SetActive(false);
            }
        }else
        {
            transform.Find("main/txt_info").gameObject.SetActive(false);
        }
        
    }
    /// <summary>
    /// 购买全部功能
    /// </summary>
    /// <param name="button"></param>
    public void BuyAllBtnClick(Button button)
    {
        btnType = 1;
        AudioPlayer.Instance.PlayUIButtonSound();
       
        if (IapManager.instance.SwitchState("pay_estimate"))
        {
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
        // btnType holds the last buy button clicked: 1 buys the full version, and any other value
        // buys the current single item.
        if(btnType == 1)
        {
            IapManager.instance.BuyFullVersion();
        }else
        {
            IapManager.instance.BuyItem(GameData.Instance.currentIapType.ToString());
        }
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
    //IAPID_FULLVERSION 6则币  其余单项3则币
    private void OnPurchaseSucceed(string iapid)
    {
        // Only an iapid of exactly "1" is reported with 6 and 6; every other id is reported with 3
        // and 3.
        if(iapid == "1")
        {
            AnalyAdapter.getInstance().payProp(6 , iapid , 1,6);
        }
        else
        {
            AnalyAdapter.getInstance().payProp(3, iapid, 1,3);
        }
        
        this.gameObject.SetActive(false);
        Destroy(gameObject);
    }
    void OnDestroy()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent -= OnPurchaseSucceed;
    }
    /// <summary>
    /// Starts at 1, and each buy click overwrites it before opening the gate, so OnParentAgree
    /// reads the choice of the button that opened that gate.
    /// </summary>
    int btnType = 1;
    public void BuySingleBtnClick(Button button)
    {
        btnType = 2;
        AudioPlayer.Instance.PlayUIButtonSound();
       
        if (IapManager.instance.SwitchState("pay_estimate"))
        {
            parentalGate = UIManager.instance.ShowParentalGate(GameObject.Find("Canvas").transform);
            parentalGate.onParentAgree += OnParentAgree;
            parentalGate.onParentNotAgree += OnParentNotAgree;
        }
        else
        {
            PluginManager.Instance.ShowHint("该计费暂不可用");
        }
    }
}
