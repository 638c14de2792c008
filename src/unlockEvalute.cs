/*
 * Rate-us unlock button, shown only when the showMarket switch is on and the Evalute preference is
 * not yet 1. Clicking asks the analytics adapter to open rating. On success the button hides
 * itself, stores Evalute as 1 and stops listening.
 */
using UnityEngine;
using UnityEngine.UI;
public class unlockEvalute : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        gameObject.SetActive(IapManager.instance.SwitchState("showMarket"));
        PluginManager.Instance.OnRateusSuccedEvent += RateSucceed;
        if(PlayerPrefs.GetInt("Evalute") == 1)
        {
            gameObject.SetActive(false);
        }
    }
    public void EvaluteBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        AnalyAdapter.getInstance().rateus();
    }
    private void RateSucceed(){
        gameObject.SetActive(false);
        PlayerPrefs.SetInt("Evalute", 1);
        PluginManager.Instance.OnRateusSuccedEvent -= RateSucceed;
    }
    void OnDestroy()
    {
        PluginManager.Instance.OnRateusSuccedEvent -= RateSucceed;
    }
}
