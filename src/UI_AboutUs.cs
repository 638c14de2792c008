/*
 * About panel whose WeChat button appears only when the wechat switch is on. Clicking it copies a
 * fixed account string to the clipboard and opens the bg1 confirmation layer. Confirming hands off
 * to IapManager.GoWechat, while closing only hides bg1 again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_AboutUs : MonoBehaviour {

	void Start () 
    {
        transform.Find("btn_wechat").gameObject.SetActive(IapManager.instance.SwitchState("wechat"));
	}
    public void WeChatBrnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        IapManager.instance.CopyToClip("LorroFen-Game");
        transform.Find("bg1").gameObject.SetActive(true);
    }
    public void PhoneBrnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Application.OpenURL("tel://0000-00000000");
    }
    public void MailBrnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
    }
    public void QuitBrnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(this.gameObject);
    }

    public void ConfirmBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        IapManager.instance.GoWechat();
        transform.Find("bg1").gameObject.SetActive(false);
    }
    public void CloseBgClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        transform.Find("bg1").gameObject.SetActive(false);
    }

}
