/*
 * Builds a column-by-column grid of food sprites under chooseTrans in which every row and column
 * holds each food once. It then hides chooseNum cells whose food is among four draggable pieces
 * under DragTrans. Start reads size and theme from GameData, fills the grid, picks the pieces and
 * blanks, and only then subscribes to drag ends. A drop near the matching blank reveals it; a near
 * miss flashes same-food cells in that blank's row and column. When no blanks remain, the pieces
 * hide and maingameC two levels up is told of success after 2 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;
using UnityEngine.EventSystems;
using System;

public class GenerateGame : MonoBehaviour
{
    private int column = 5;
    private List<string> allTex = new List<string>();
    private List<int> rightAnswer = new List<int>();
    private List<string> allchooseTex=new List<string>();
    public Transform chooseTrans;
    public Transform DragTrans;

    string gameType = string.Empty;

    private List<string> allTexName = new List<string> { "food_1", "food_2", "food_3", "food_4", "food_5", "food_6" };
    void Start()
    {
        // allTexName has six names and GenerateDrag draws four foods from this many, so the level
        // value must lie between 4 and 6.
        column = GameData.Instance.gameLevel;
        gameType = GameData.Instance.gameType;

        for (int i = 0; i < column; i++)
        {
            allTex.Add(allTexName[i]);
        }

        GenerateRandomGame();
        GenerateDrag();
        AddDragEvent();
    }

    void Update()
    {
        
    }

    private bool CheckGameSucceed()
    {
        bool isFull = true;
        foreach (Transform child in chooseTrans)
        {
            if (!child.Find("main").gameObject.activeSelf)
            {
                isFull = false;
                break;
            }
        }
        return isFull;
    }
    private void AddDragEvent()//增加UIDrag事件
    {
        foreach (Transform child in DragTrans)
        {
            child.GetComponent<UGUIDrag>().OnEndDragAction += OnEndDrag;
        }
    }

    private void OnEndDrag(UGUIDrag sd, PointerEventData pd)//拖拽结束执行的方法
    {
        // Measures the distance to every remaining blank, keyed by cell index. Keys stay unique
        // because rightAnswer never receives a duplicate.
        Dictionary<int, float> eachDistance = new Dictionary<int, float>();
        for (int i = 0; i < rightAnswer.Count; i++)
        {
            eachDistance.Add(rightAnswer[i], Vector3.Distance(sd.transform.position, chooseTrans.Find(rightAnswer[i].ToString()).position));
        }
        KeyValuePair<int, float> nearest = eachDistance.OrderBy(x => x.Value).First();
        // A hidden blank still holds its solution sprite in "main", so comparing sprite names
        // tells whether the dropped food belongs there.
        if (nearest.Value < 0.8f && chooseTrans.Find(nearest.Key + "/main").GetComponent<Image>().sprite.name == sd.transform.Find("main").GetComponent<Image>().sprite.name)
        {
            AudioPlayer.Instance.PlaySound(GameData.Instance.GetRandomRightSound());
            chooseTrans.Find(nearest.Key + "/main").gameObject.SetActive(true);
            // Replaces the cell background, set to food_empty when blanked, with food_box.
            chooseTrans.Find(nearest.Key + "").GetComponent<Image>().sprite= Resources.Load<Sprite>("Image/"+gameType+"/food_box");
            rightAnswer.Remove(nearest.Key);
            UIManager.instance.ShowParticle3D(null, sd.transform.position, "Particle/Prefab/Sparkleyellow");
            if (rightAnswer.Count==0)
            {
                UIManager.instance.ShowParticle3D(null, new Vector3(0,0,-2), "Particle/Prefab/SparkleyellowFullScreen");
                foreach (Transform child in DragTrans)
                {
                    child.gameObject.SetActive(false);
                }
                Debug.Log("GameSucceed!!!!!");
                ScheduleManager.Schedule(()=> {
                    transform.parent.parent.GetComponent<maingameC>().GameSucceed();
                }, 2);
            }
        }
        else if(nearest.Value < 2f)
        {
            AudioPlayer.Instance.PlaySound("wrong1");
            // The nearest blank's row and column are scanned for cells with the same food as the
            // dropped piece. For example, with column 5 and key 13, the row pass covers 10 to 14
            // and the column pass covers 3, 8, 13, 18 and 23.
            int row = nearest.Key / column;
            for (int i = row * column; i < (row + 1) * column; i++)
            {
                if (chooseTrans.Find(i + "/main").GetComponent<Image>().sprite.name == sd.transform.Find("main").GetComponent<Image>().sprite.name)
                {
                    chooseTrans.Find(i + "/main").DOScale(1.2f, 0.5f).SetLoops(2, LoopType.Yoyo);
                }
            }
            for (int i = nearest.Key % column; i < column * column; i += column)
            {
                if (chooseTrans.Find(i + "/main").GetComponent<Image>().sprite.name == sd.transform.Find("main").GetComponent<Image>().sprite.name)
                {
                    chooseTrans.Find(i + "/main").DOScale(1.2f, 0.5f).SetLoops(2, LoopType.Yoyo);
                }
            }
        }

        // The piece always returns to its slot, because a correct drop reveals the grid cell
        // instead of keeping the piece there.
        sd.BackPosition();
    }

    private void GenerateDrag()//随机生成四个需要拖拽TEx
    {
        List<string> answerTexs = new List<string>();
        // Draws four distinct foods without replacement from the foods placed in the first row.
        for (int i=0;i<4;i++)
        {
            int randomNum = UnityEngine.Random.Range(0, allchooseTex.Count);
            DragTrans.Find(i + "/main").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/" + GameData.Instance.gameType + "/" + allchooseTex[randomNum]);
            answerTexs.Add(allchooseTex[randomNum]);
            allchooseTex.Remove(allchooseTex[randomNum]);
            
        }
        // Picks random cells whose food is one of the four and that are not yet chosen. The loop
        // ends only when chooseNum cells are found, so chooseNum must not exceed the 4 × column
        // cells holding those foods.
        while (rightAnswer.Count < GameData.Instance.chooseNum)
        {
            int randomNum = UnityEngine.Random.Range(0, column * column);
            if (answerTexs.Contains(chooseTrans.Find(randomNum + "/main").GetComponent<Image>().sprite.name)&&!rightAnswer.Contains(randomNum))
            {
                rightAnswer.Add(randomNum);
                // The cell gets the empty background and its "main" is hidden but keeps its sprite
                // for the match check on drop.
                chooseTrans.Find(randomNum + "").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/" + gameType + "/food_empty");
                chooseTrans.Find(randomNum + "/main").gameObject.SetActive(false);
            }

        }
    }

    private void GenerateRandomGame()//生成随机关卡
    {
        // The first row is a random permutation of the available foods. Each drawn food is also
        // recorded in allchooseTex as a candidate for the draggable pieces.
        List<string> tiles = new List<string>();
        for (int i = 0; i < column; i++)
        {
            int res = UnityEngine.Random.Range(0, allTex.Count);
            tiles.Add(allTex[res]);
            allchooseTex.Add(allTex[res]);
            allTex.Remove(allTex[res]);
        }

        // Each later row is the first row rotated by a different shift from 1 to column-1, picked
        // at random and then removed. For example, ABCD with shift 2 gives CDAB, so no food
        // repeats in any row or column.
        List<int> shifts = new List<int>();
        for (int i = 1; i < column; i++)
        {
            shifts.Add(i);
        }
        for (int j = 0; j < column-1; j++)
        {
            int res = UnityEngine.Random.Range(0, shifts.Count);
            for (int i = 0; i < column; i++)
            {
                int tileIndex = (i + shifts[res]) % column;
                tiles.Add(tiles[tileIndex]);
            }
            shifts.Remove(shifts[res]);
        }

        for (int i = 0; i < column*column; i++)
        {
            // Cells are row-major, with child name = row × column + col, which the hint scan in
            // OnEndDrag relies on.
            chooseTrans.Find(i + "/main").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/"+ GameData.Instance.gameType+"/"+tiles[i]);
        }



        transform.Find("bg/bg/dishs").GetComponent<RectTransform>().DOAnchorPosX(0, 1);//移动背景
        DragTrans.GetComponent<RectTransform>().DOAnchorPosX(0, 1);//移动可选框
    }

}
