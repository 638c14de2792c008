/*
 * Sells one egg for coins. The egg's purchase state lives in PlayerPrefs under "egg_" plus this
 * GameObject's name, and the coin balance lives under "GoldNum". Start reveals eggs already bought
 * and shows the price. A click that passes the checks deducts the price, refreshes the gold label
 * two levels up, marks the egg bought, spins a light effect and then plays a pulse before swapping
 * "egg" for "main".
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EggCon : MonoBehaviour
{
    public int coinNum;
    void Start()
    {
        RefreshEgg();
        transform.Find("egg/price/txt_price").GetComponent<Text>().text = coinNum.ToString();
    }

    void Update()
    {
        
    }

    public void BuyEggClcik(Button button)
    {
        // A purchase happens only when the key is not yet 1 and the balance covers the price.
        // Otherwise the click does nothing. Because the key comes from the object name, eggs
        // sharing a name share their bought state.
        if (PlayerPrefs.GetInt("egg_" + gameObject.transform.name) != 1 && PlayerPrefs.GetInt("GoldNum") >= coinNum)
        {
            GenerateLight(button.transform.position);
            int goldNum = PlayerPrefs.GetInt("GoldNum");
            goldNum -= coinNum;
            PlayerPrefs.SetInt("GoldNum", goldNum);
            transform.parent.parent.Find("gold/txt_goldnum").GetComponent<Text>().text = PlayerPrefs.GetInt("GoldNum").ToString();
            PlayerPrefs.SetInt(("egg_" + gameObject.transform.name), 1);
            RefreshEggByAnimation();
        }
    }

    private void RefreshEgg()
    {
        if (PlayerPrefs.GetInt("egg_" + gameObject.transform.name)==1)
        {
            transform.Find("main").gameObject.SetActive(true);
            transform.Find("egg").gameObject.SetActive(false);
        }
    }

    private void RefreshEggByAnimation()
    {
        // There are four yoyo loops of 0.5 s each, so the egg scales to 1.1 and back twice over
        // about 2 seconds before the sound and the swap.
        transform.Find("egg").GetComponent<RectTransform>().DOScale(1.1f, 0.5f).SetLoops(4,LoopType.Yoyo).OnComplete(()=> {
            AudioPlayer.Instance.PlaySound("egg_sound");
            transform.Find("main").gameObject.SetActive(true);
            transform.Find("egg").gameObject.SetActive(false);
        });
    }

    private void GenerateLight(Vector3 pos)
    {
        GameObject go = Resources.Load<GameObject>("prefab/light");
        go = Instantiate(go);
        go.transform.SetParent(GameObject.Find("Canvas/lightparent").transform);
        go.GetComponent<RectTransform>().localScale = Vector3.one;
        go.transform.position = pos;
        // There are four incremental 180-degree turns of 0.5 s each, about two full spins in 2
        // seconds, after which the light instance is destroyed.
        go.GetComponent<RectTransform>().DORotateQuaternion(Quaternion.Euler(0, 0, 180), 0.5f).SetLoops(4, LoopType.Incremental).OnComplete(()=> {
            Destroy(go);
        });
    }
}
