/*
 * Popup that offers a reward video for the "free" slot. Both buttons close it, and ADBtnClick
 * destroys it right after asking for the ad, whether or not an ad was ready.
 */
using UnityEngine;
using UnityEngine.UI;
public class RewardAD : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(gameObject);
    }
    public void ADBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.showRewardAd("free");
        Destroy(gameObject);
    }
    void OnDestroy()
    {
        
    }
}
