/*
 * Redemption code dialog. Confirm reads the InputField text and passes it to
 * IapManager.UseRedemptionCode unchanged, even when it is empty, and the dialog stays open
 * afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Exchange : MonoBehaviour {
	// Use this for initialization
	void Start () 
    {
		
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}
    public void QuitBrnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(this.gameObject);
    }
    public void ConfirmBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        string str = transform.Find("InputField").GetComponent<InputField>().text;
        IapManager.instance.UseRedemptionCode(str);
        
    }
}
