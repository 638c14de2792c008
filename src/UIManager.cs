/*
 * Loads prefabs from Resources, instantiates them under a parent and fills in three views: the
 * gold counter, a short-lived particle effect and the parental gate. The lazily created single
 * instance keeps no state of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager
{
    private static UIManager _instance;
    public static UIManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UIManager();
            }
            return _instance;
        }
    }

    public GameObject ShowDialog(Transform parent, string prefabPath)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(prefabPath));
        // Without the clone suffix, later lookups by name, such as Find("gold") below, match the
        // instance.
        go.name = go.name.Replace("(Clone)", "");
        go.transform.SetParent(parent, false);
        go.transform.localScale = Vector3.one;
        return go;
    }

    public void ShowGoldPage(Transform parent)
    {
        Transform gold = parent.Find("gold");
        if (gold == null)
        {
            gold = ShowDialog(parent, "prefab/gold").transform;
        }
        gold.Find("txt_goldnum").GetComponent<Text>().text = GameData.Instance.GetGoldNum().ToString();
    }

    public void ShowParticle3D(Transform parent, Vector3 position, string prefabPath)
    {
        GameObject go = ShowDialog(parent, prefabPath);
        go.transform.position = position;
        // The effect is destroyed after one second; the timer is scene-bound, so a scene change
        // ends it first.
        ScheduleManager.Schedule(() => Object.Destroy(go), 1);
    }

    public ParentalGate ShowParentalGate(Transform parent)
    {
        return ShowDialog(parent, "prefab/ParentalGate").GetComponent<ParentalGate>();
    }
}
