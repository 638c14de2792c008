/*
 * Runs the serving scene in two modes chosen by GameData.gameSucceed. Before a puzzle, the current
 * dragon walks in, then shows its demand bubble and a button leading to "maingame". After a solved
 * puzzle, three dishes become draggable; each one fed to the mouth adds one coin, and the third
 * makes the dragon walk off, switches to the other dragon and reloads this scene. Theme-specific
 * music and art come from GameData.gameType. OnDestroy clears the success flag so the next entry
 * starts in walk-in mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
public class UI_shopscene : MonoBehaviour
{
    public Transform demandTrans;
    public Transform drgonTrans;
    public Transform dishTrans;
    public Transform btnTrans;
    public Transform coinTrans;

    private int eatComplete;
    void Start()
    {
        UIManager.instance.ShowGoldPage(transform);

        string gametype = GameData.Instance.gameType;

        // A theme other than the three listed leaves the background music unchanged.
        switch (gametype)
        {
            case "cake":
                AudioPlayer.Instance.PlayBgMusic("bgm_game1");
                break;
            case "hamburg":
                AudioPlayer.Instance.PlayBgMusic("bgm_game2");
                break;
            case "ice":
                AudioPlayer.Instance.PlayBgMusic("bgm_game3");
                break;
        }

        transform.Find("bg").GetComponent<Image>().sprite=Resources.Load<Sprite>("Image/"+gametype+"/complete/bg");
        transform.Find("desk").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/" + gametype + "/complete/table");
        demandTrans.Find("big/main").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/" + gametype + "/complete/bubble_food");

        GenerateDrgon();
        if (GameData.Instance.gameSucceed)
        {
            drgonTrans.Find("Animation").GetComponent<Bones2D.Armature>().animator.CrossFade("wait", 0.01f);
            // In this mode the dragon is placed directly instead of walking in as in the other
            // branch.
            drgonTrans.Find("Animation").localPosition = new Vector3(-27, 60, 0);
            btnTrans.gameObject.SetActive(false);
            // The dishes are children named "1" to "3", matching the three feedings counted in
            // eatComplete.
            for (int i=1;i<4;i++)
            {
                dishTrans.Find(i + "/main").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/"+gametype+"/complete/food");
                dishTrans.Find(i + "").gameObject.SetActive(true);
                dishTrans.Find(i + "/main").GetComponent<UGUIDrag>().OnPrevBeginDragAction += BeginDrag;
                dishTrans.Find(i + "/main").GetComponent<UGUIDrag>().OnEndDragAction += EndDrag;
            }
        }
        else
        {
            drgonTrans.Find("Animation").DOLocalMoveX(-37f, 2f).OnComplete(() => {
                AudioPlayer.Instance.PlaySound(GameData.Instance.GetDinoSound(), 1, 0);
                btnTrans.gameObject.SetActive(true);
                demandTrans.gameObject.SetActive(true);
                drgonTrans.Find("Animation").GetComponent<Bones2D.Armature>().animator.CrossFade("wait", 0.01f);
            });
        }
    }

    private void BeginDrag(UGUIDrag sd,PointerEventData pe)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        drgonTrans.Find("Animation").GetComponent<Bones2D.Armature>().animator.CrossFade("wait", 0.01f);
        // Makes the plate background transparent while the food is lifted; a missed drop restores
        // it to opaque.
        sd.transform.parent.GetComponent<Image>().color = new Color32(255,255,255,0);
    }
    private void EndDrag(UGUIDrag sd, PointerEventData pe)
    {
        // A drop within 1 world unit of the "mouth" child counts as feeding.
        if (Vector3.Distance(sd.transform.position, drgonTrans.Find("Animation/mouth").position) < 1f)
        {
            sd.transform.DOScale(0.01f, 0.5f);
            sd.transform.DOMove(drgonTrans.Find("Animation/mouth").position, 0.5f).OnComplete(()=> {
                AudioPlayer.Instance.PlaySound("eat");
                eatComplete++;
                drgonTrans.Find("Animation").GetComponent<Bones2D.Armature>().animator.CrossFade("eat", 0.01f);
                sd.gameObject.SetActive(false);
                // eatComplete, now 1 to 3, selects which coin child flies to the gold counter.
                showCoin(eatComplete);
                if (eatComplete==3)
                {
                    // The flag is cleared before the reload so the reloaded scene starts in
                    // walk-in mode.
                    GameData.Instance.gameSucceed = false;
                    ScheduleManager.Schedule(() => {
                        drgonTrans.Find("Animation").GetComponent<Bones2D.Armature>().animator.CrossFade("walk", 0.01f);
                        drgonTrans.Find("Animation").DOLocalMoveX(620, 2f).OnComplete(()=> {
                            // The name is toggled first, so both GenerateDrgon here and the
                            // reloaded scene spawn the other dragon.
                            SetNextDrgon();
                            GenerateDrgon();
                            SceneManager.LoadScene("shopscene");
                        });
                    }, 2,false);
                }
                else
                {
                    ScheduleManager.Schedule(() => {
                        AudioPlayer.Instance.PlaySound("happy");
                        drgonTrans.Find("Animation").GetComponent<Bones2D.Armature>().animator.CrossFade("happy", 0.01f);
                    }, 2);
                }
                // Unsubscribes the eaten dish so it no longer triggers BeginDrag or EndDrag.
                sd.OnPrevBeginDragAction -= BeginDrag;
                sd.OnEndDragAction -= EndDrag;
            });
        }
        else
        {
            sd.transform.parent.GetComponent<Image>().color = new Color32(255,255,255,255);
            sd.BackPosition();
        }
    }
    void Update()
    {
        
    }

    public void ChoosebtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.showInterstital("detailpage");
        SceneManager.LoadScene("maingame");
    }
    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.showInterstital("homepage");
        SceneManager.LoadScene("Start");
    }

    private void GenerateDrgon()
    {
        if (drgonTrans.childCount>0)
        {
            Destroy(drgonTrans.GetChild(0).gameObject);
        }
        // Rex is the default, so any name other than "coco" spawns rex.
        GameObject go = Resources.Load<GameObject>("drgonPrefab/rex");
        Vector3 pos = new Vector3();
        switch (GameData.Instance.drgonName)
        {
            case "rex":
                break;
            case "coco":
                go = Resources.Load<GameObject>("drgonPrefab/coco");
                break;
        }
        go = Instantiate(go);
        // The prefab's local position is saved before reparenting and restored after, so the
        // dragon keeps its authored offset inside drgonTrans at scale 60.
        pos = go.transform.localPosition;
        go.transform.SetParent(drgonTrans);
        go.transform.localScale = new Vector3(60, 60, 60);
        go.transform.localPosition = pos;
        // Everything else in this class finds the dragon through the child name "Animation".
        go.name = "Animation";
    }
    private void SetNextDrgon()
    {
        // Alternates between the two dragons; any other name is left unchanged.
        switch (GameData.Instance.drgonName)
        {
            case "rex":
                GameData.Instance.drgonName = "coco";
                break;
            case "coco":
                GameData.Instance.drgonName = "rex";
                break;
        }
    }

    private void showCoin(int coinNum)
    {
        // Adds exactly one gold per dish; coinNum only picks the coin visual.
        GameData.Instance.AddGoldNum(1);
        coinTrans.Find(coinNum + "").gameObject.SetActive(true);
        AudioPlayer.Instance.PlaySound("coin");
        coinTrans.Find(coinNum + "").DOScale(0.01f, 0.8f);
        // The coin shrinks while flying to "gold/pos" over 0.8 s, then hides, and the gold page is
        // redrawn with the new balance.
        coinTrans.Find(coinNum + "").DOMove(transform.Find("gold/pos").position, 0.8f).OnComplete(()=> {
            coinTrans.Find(coinNum + "").gameObject.SetActive(false);
            UIManager.instance.ShowGoldPage(transform);
        });
    }

    private void OnDestroy()
    {
        // Asks AudioPlayer to stop the coin and dino sounds this scene plays.
        AudioPlayer.Instance.StopSound("coin");
        AudioPlayer.Instance.StopSound("dino1");
        AudioPlayer.Instance.StopSound("dino2");
        GameData.Instance.gameSucceed = false;
    }
}
