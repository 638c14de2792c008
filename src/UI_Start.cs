/*
 * Start-menu controller. Start localises the labels and the logo, starts the menu music, checks
 * whether the rating prompt should appear, and shows the banner and icon ads. Update restarts the
 * logo tween roughly every six seconds. The three food buttons write the game type, level, choice
 * count and texture list into the GameData singleton before loading shopscene, and the machine
 * button loads storeEgg. Each of these four buttons also asks for a categorypage interstitial.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class UI_Start : MonoBehaviour
{
    private float timer;
    private ParentalGate parentalgate;
	void Start () 
    {
        ChangeSign();
        AudioPlayer.Instance.PlayBgMusic("bgm_ui");
        GameData.Instance.isShowEvalute();
        ADManager.instance.Showbanner();
        PluginManager.Instance.ShowNativeIconAd();
    }
    void Update ()
    {
        // timer adds up frame time until it reaches 6 s, then drops to 0 and restarts the sign
        // tween. The reset frame adds no time, so the period is slightly over 6 s.
        if (timer < 6f)
        {
            timer += Time.deltaTime;
        }else
        {
            timer = 0;
            transform.Find("sign").GetComponent<DOTweenAnimation>().DORestart();
        }
	}
    public void ChangeSign()
    {
        transform.Find("btn_evalute/txt_evalute").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Rate Us");
        transform.Find("btn_evalute/txt_evalute").GetComponent<Text>().font = LanguageManager.instance.GetFont();

        transform.Find("btn_easy/txt").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("easy");
        transform.Find("btn_normal/txt").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("normal");
        transform.Find("btn_hard/txt").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("hard");
        transform.Find("btn_easy/txt").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("btn_normal/txt").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("btn_hard/txt").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        // The logo path comes from the language name: if GetLanguageName returns "en", this loads
        // Image/logo/logo_en. SetNativeSize then resizes the Image to that sprite.
        transform.Find("sign").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/logo/logo_" + LanguageManager.instance.GetLanguageName());
        transform.Find("sign").GetComponent<Image>().SetNativeSize();

    }
    public void ParentBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Moves the shared settings panel under the Canvas and zeroes its offsets so it fills its
        // anchors. It is switched to the normal settings view before being shown.
        GameSettingCon.instance.transform.SetParent(GameObject.Find("Canvas").transform);
        GameSettingCon.instance.transform.localScale = Vector3.one;
        GameSettingCon.instance.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        GameSettingCon.instance.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        GameSettingCon.instance.normalSetting();
        GameSettingCon.instance.gameObject.SetActive(true);
    }
    public void EvaluteBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        AnalyAdapter.getInstance().rateus();
    }
   
    /// <summary>
    /// Both gate callbacks remove both handlers and destroy the gate object; only agreement opens
    /// the app store rating page.
    /// </summary>
    private void OnParentArgee()
    {
        OpenWebPage.instance.OpenEvaluationAppstore();
        parentalgate.onParentAgree -= OnParentArgee;
        parentalgate.onParentNotAgree -= OnParentNotArgee;
        Destroy(parentalgate.gameObject);
    }
    private void OnParentNotArgee()
    {
        parentalgate.onParentAgree -= OnParentArgee;
        parentalgate.onParentNotAgree -= OnParentNotArgee;
        Destroy(parentalgate.gameObject);
    }

    private void OnDestroy()
    {

    }

    public void Btn1Click(Button button)
    {
        // The three food buttons differ only in these values. Cake uses level 4, choice count 4
        // and four textures; hamburg uses 5, 6 and five textures; ice uses 6, 8 and six textures.
        GameData.Instance.gameType = "cake";
        GameData.Instance.gameLevel = 4;
        GameData.Instance.chooseNum = 4;
        GameData.Instance.TexName = new List<string> { "food_1", "food_2", "food_3", "food_4" };
        SceneManager.LoadScene("shopscene");
        // LoadScene finishes only at the end of the frame, so this interstitial request still runs
        // in the current scene.
        ADManager.instance.showInterstital("categorypage");
    }
    public void Btn2Click(Button button)
    {
        GameData.Instance.gameType = "hamburg";
        GameData.Instance.gameLevel = 5;
        GameData.Instance.chooseNum = 6;
        GameData.Instance.TexName = new List<string> { "food_1", "food_2", "food_3", "food_4", "food_5" };
        SceneManager.LoadScene("shopscene");
        ADManager.instance.showInterstital("categorypage");
    }
    public void Btn3Click(Button button)
    {
        GameData.Instance.gameType = "ice";
        GameData.Instance.gameLevel = 6;
        GameData.Instance.chooseNum = 8;
        GameData.Instance.TexName = new List<string> { "food_1", "food_2", "food_3", "food_4", "food_5", "food_6" };
        SceneManager.LoadScene("shopscene");
        ADManager.instance.showInterstital("categorypage");
    }
    public void MachineBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        SceneManager.LoadScene("storeEgg");
        ADManager.instance.showInterstital("categorypage");
    }
}
