/*
 * Opens the rating dialog and the three shop dialogs through UIManager.ShowDialog, each under the
 * given parent; the lazily created single instance holds no state.
 */
using UnityEngine;

public class LorroFenUIManager
{
    private static LorroFenUIManager _instance;
    public static LorroFenUIManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LorroFenUIManager();
            }
            return _instance;
        }
    }

    public void ShowLorroFenEvalute(Transform parent)
    {
        UIManager.instance.ShowDialog(parent, "prefab/LorroFen_Evalute");
    }

    // Buy and ad.
    public void ShowShop1(Transform parent)
    {
        UIManager.instance.ShowDialog(parent, "prefab/UI_normalshop");
    }

    // Ad only.
    public void ShowShop2(Transform parent)
    {
        UIManager.instance.ShowDialog(parent, "prefab/RewardAD");
    }

    // Buy only.
    public void ShowShop3(Transform parent)
    {
        UIManager.instance.ShowDialog(parent, "prefab/UI_shop3");
    }
}
