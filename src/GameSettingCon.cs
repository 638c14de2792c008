/*
 * A settings page with restore, exchange and about buttons, kept alive across scenes. The instance
 * property builds it once from the "prefab/GameSetting" dialog with no parent and marks it
 * DontDestroyOnLoad. QuitBtnClick hides and detaches the page rather than destroying it, so the
 * same page comes back on the next visit.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSettingCon : MonoBehaviour
{
    private static GameSettingCon _instance;
    public static GameSettingCon instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = UIManager.instance.ShowDialog(null, "prefab/GameSetting");
                DontDestroyOnLoad(go);
                _instance = go.GetComponent<GameSettingCon>();
            }
            return _instance;
        }
    }

    public void normalSetting()
    {
        transform.Find("main").gameObject.SetActive(true);
    }

    public void RestoreBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Assigned, not added, so it replaces any callback set earlier; it is set before Restore
        // so that restored purchases refresh the locks.
        IapManager.instance.onPurchaseItemsSuccess = () => AllLockCon.instance.ReFreshLock();
        IapManager.instance.Restore();
    }

    public void ExchangeBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        UIManager.instance.ShowDialog(transform, "prefab/UI_Exchange");
    }

    public void AboutUsBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        UIManager.instance.ShowDialog(transform, "prefab/UI_AboutUs");
    }

    // The page leaves the scene's canvas and is kept for the next visit.
    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        gameObject.SetActive(false);
        transform.SetParent(null);
        DontDestroyOnLoad(gameObject);
    }
}
