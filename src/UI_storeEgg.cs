/*
 * Egg store screen: shows the saved gold balance on load. Quitting shows an interstitial and loads
 * "Start", and leaving stops the egg sound EggCon plays.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_storeEgg : MonoBehaviour
{

    void Start()
    {
        transform.Find("gold/txt_goldnum").GetComponent<Text>().text = PlayerPrefs.GetInt("GoldNum").ToString();
    }

    public void QuitBtnClcik(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.showInterstital("homepage");
        SceneManager.LoadScene("Start");
    }
    private void OnDestroy()
    {
        AudioPlayer.Instance.StopSound("egg_sound");
    }
}
