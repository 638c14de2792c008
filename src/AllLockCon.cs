/*
 * Scene singleton that rechecks every child lock. The child named "evalute" is hidden once the
 * Evalute preference is 1, and every other child is told to refresh its LockCon.
 */
using UnityEngine;
using UnityEngine.UI;
public class AllLockCon : MonoBehaviour {

    public static AllLockCon instance;
	void Awake ()
    {
        instance = this;
    }
    public void ReFreshLock()
    {
        foreach (Transform i in transform)
        {
            if (i.name=="evalute")
            {
                if (PlayerPrefs.GetInt("Evalute") == 1)
                {
                    i.gameObject.SetActive(false);
                }
            }else{
                // Each child other than "evalute" must carry a LockCon, because GetComponent
                // returns null otherwise.
                i.GetComponent<LockCon>().RefreshLock();
            }
        }
    }
}
