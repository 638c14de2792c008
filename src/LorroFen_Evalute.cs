/*
 * Rate-us popup. The Yes button asks the analytics adapter to open rating. When the plugin reports
 * success, the Evalute preference is set to 1 and the popup destroys itself, and OnDestroy then
 * drops the subscription.
 */
using UnityEngine;
using UnityEngine.UI;
public class LorroFen_Evalute : MonoBehaviour {
    private ParentalGate parentalGate;
    // Use this for initialization
    void Start () {
        PluginManager.Instance.OnRateusSuccedEvent += RateSucceed;
    }
	
	public void YesBtnClcik(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        AnalyAdapter.getInstance().rateus();
    }
    public void QuitBtnClcik(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(this.gameObject);
    }
    private void RateSucceed(){
        PlayerPrefs.SetInt("Evalute", 1);
        Destroy(this.gameObject);
    }
    void OnDestroy()
    {
        PluginManager.Instance.OnRateusSuccedEvent -= RateSucceed;
    }
}
