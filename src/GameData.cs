/*
 * A lazily created singleton holds cross-scene settings (dragon name, food theme, grid size,
 * number of blanks, success flag) and wraps the PlayerPrefs gold balance. It also gates a rating
 * prompt by a stored timestamp and an in-memory visit counter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameData
{
    public string drgonName="rex";
    public string gameType = "cake";
    public List<string> TexName = new List<string>();

    public GameData(){}
    private static GameData _instance;
    public static GameData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameData();
            }
            return _instance;
        }
    }

    public int gameLevel;
    public int chooseNum;
    public bool gameSucceed;
    public enum iapType
    {
        none = 0,
    }
    public float designScale;
    public iapType currentIapType;
    private int visitCount;

    public void isShowEvalute()
    {
        // The prompt path runs only while "Evalute" is 0 and the last stored time is at least a
        // day old. visitCount is not persisted, so it restarts at 0 each launch. Counts 0, 1 and 2
        // only increment, so the prompt shows on the fourth qualifying call.
        if (PlayerPrefs.GetInt("Evalute") == 0 && CalculateTime(PlayerPrefs.GetString("EvaluteTime")))
        {
            if (visitCount > 2)
            {
                visitCount = 0;
                LorroFenUIManager.instance.ShowLorroFenEvalute(GameObject.Find("Canvas").transform);
                PlayerPrefs.SetString("EvaluteTime",System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
            }
            else
            {
                visitCount++;
            }
        }
    }

    public void AddGoldNum(int num)
    {
        int goldNum = PlayerPrefs.GetInt("GoldNum");
        goldNum += num;
        PlayerPrefs.SetInt("GoldNum", goldNum);
    }

    public int GetGoldNum()
    {
        return PlayerPrefs.GetInt("GoldNum");
    }

    private bool CalculateTime(string time)
    {
        DateTime dt;
        // An empty or unparseable time counts as expired, so a first run qualifies.
        if (time == string.Empty || !DateTime.TryParse(time, out dt))
        {
            return true;
        }

        TimeSpan elapsed = DateTime.Now - Convert.ToDateTime(time);

        
        // Days truncates toward zero, so 23h59m gives 0 and returns false. A future timestamp
        // gives negative days and also returns false.
        if (elapsed.Days < 1)
        {
            return false;
        }
        return true;
    }

    public string GetRandomRightSound()
    {
        string[] sounds = { "right1", "right2", "right3", "right4" };
        // Range with ints excludes its maximum, so any of the four names can be picked.
        return sounds[UnityEngine.Random.Range(0, sounds.Length)];
    }

    public string GetDinoSound()
    {
        string[] sounds = { "dino1", "dino2" };
        return sounds[UnityEngine.Random.Range(0, sounds.Length)];
    }

}
