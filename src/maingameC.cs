/*
 * Runs one round of the puzzle scene. It builds the grid prefab that matches
 * GameData.Instance.gameLevel under the "main" child. It skins three completion slots and the
 * target with sprites from the folder named by gameType. GameSucceed animates the target into the
 * next slot, then builds a fresh grid or, after the third success, flags the win and loads
 * shopscene.
 */
using UnityEngine;
using DG.Tweening;

public class maingameC : MonoBehaviour {
    GameObject go;
    /// <summary>
    /// The next slot to fill, from 1 to 3; reaching 4 ends the round.
    /// </summary>
    int completeNum = 1;
    public Transform completeTrans;
    public Transform targetTrans;

    // Use this for initialization
    void Start () {
        GenerateGame();
        string foodName = GameData.Instance.gameType;
        // Slots are the children of completeTrans named "1", "2" and "3". Each has a "main" child
        // that is shown once that slot is won.
        for (int i = 1; i < 4; i++) {
            completeTrans.Find(i.ToString()).GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Image/" + foodName + "/food_shadow");
            completeTrans.Find(i.ToString() + "/main").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Image/" + foodName + "/food_get");
        }
        targetTrans.Find("main").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Image/" + foodName + "/food");
    }
	
	// Update is called once per frame
	void Update () {
        
    }

    void GenerateGame() {
        // Destroy takes effect at the end of the frame, so the old grid is still a child while the
        // new one is added.
        if (transform.Find("main").childCount > 0) Destroy(transform.Find("main").GetChild(0).gameObject);
        // Only levels 4, 5 and 6 choose a prefab; any other level leaves go holding its previous
        // value.
        switch (GameData.Instance.gameLevel) {
            case 4:
                go = Resources.Load<GameObject>("prefab/Game4x4");
                break;
            case 5:
                go = Resources.Load<GameObject>("prefab/Game5x5");
                break;
            case 6:
                go = Resources.Load<GameObject>("prefab/Game6x6");
                break;
        }
        go = Instantiate(go);
        go.transform.SetParent(transform.Find("main"));
        go.transform.localScale = Vector3.one;
        go.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        // Zero offsets make the grid's rect match its anchors inside main.
        go.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        go.GetComponent<RectTransform>().offsetMin = Vector2.zero;
    }

    public void GameSucceed() {
        AudioPlayer.Instance.PlaySound("get");
        targetTrans.gameObject.SetActive(true);
        // A 0.5-second yoyo looped four times makes a two-second pulse that ends back at the
        // starting scale.
        targetTrans.Find("main").DOScale(0.9f, 0.5f).SetLoops(4, LoopType.Yoyo).OnComplete(delegate() {
            targetTrans.Find("light").gameObject.SetActive(false);
            targetTrans.Find("main").DOMove(completeTrans.Find(completeNum.ToString()).position, 1);
            // The move and the shrink run together for one second. The inner callback then resets
            // the target for reuse, shows the slot's icon and advances completeNum; the third
            // success moves it from 3 to 4 and loads shopscene.
            targetTrans.Find("main").DOScale(0.01f, 1).OnComplete(delegate() {
                targetTrans.gameObject.SetActive(false);
                targetTrans.Find("light").gameObject.SetActive(true);
                targetTrans.Find("main").localScale = Vector3.one;
                targetTrans.Find("main").GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                completeTrans.Find(completeNum.ToString() + "/main").gameObject.SetActive(true);
                completeNum++;
                if (completeNum == 4) {
                    GameData.Instance.gameSucceed = true;
                    UnityEngine.SceneManagement.SceneManager.LoadScene("shopscene");
                } else {
                    GenerateGame();
                }
            });
        });
    }

    public void QuitBtnClick(UnityEngine.UI.Button button) {
        // The interstitial is requested before the scene load starts.
        ADManager.instance.showInterstital("homepage");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
    }

    private void OnDestroy() {
        // Stops the "get" sound so it does not keep playing after this object is destroyed.
        AudioPlayer.Instance.StopSound("get");
    }
}
