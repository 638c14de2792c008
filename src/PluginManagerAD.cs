/*
 * Keeps one persistent receiver that turns string messages into C# events for the reward, ready
 * and close signals of video and interstitial ads. Awake destroys any duplicate and, on Android
 * and iOS, passes the GameObject's name to AdAdapter. Start schedules RequestADs every 30 seconds.
 * Callers place a Transform in currentTrans before an ad, and the reward handlers hand it to
 * subscribers and then clear it.
 */
using UnityEngine;


using System;

public class PluginManagerAD : MonoBehaviour
{
    #region action
    public event Action<Transform> OnAdVideoRewardEvent;
    public event Action<Transform> OnAdIntersitialRewardEvent;
    public event Action OnAdVideoReadyEvent;
    public event Action OnAdIntersitialReadyEvent;

    public event Action OnAdVideoCloseEvent;
    public event Action OnAdIntersitialCloseEvent;
    #endregion

    private static PluginManagerAD m_instance;

    /// <summary>
    /// AddComponent runs Awake at once, which stores m_instance for later reads.
    /// </summary>
    public static PluginManagerAD Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("[PluginManagerAD]");
                return go.AddComponent<PluginManagerAD>();
            }
            return m_instance;
        }
    }
    private void Awake()
    {
        if (m_instance)
        {
            GameObject.Destroy(gameObject);
            return;
        }
        m_instance = this;
        DontDestroyOnLoad(gameObject);

        Debug.Log("this.gameObject.name: " + gameObject.name);
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            AdAdapter.getInstance().setGameObjectName(gameObject.name);
    }

    private void Start()
    {
        // The first call runs immediately, then again every 30 seconds for the life of the object.
        InvokeRepeating("RequestADs", 0, 30);
        HideBanner();
    }
    void Update()
    {
    }
    
    private void RequestADs()
    {
    }

    public void RequestRewardBasedVideo()
    {
    }

    public void ShowBanner()
    {
    }

    public void HideBanner()
    {
    }

    #region action
    /// <summary>
    /// Cleared only after a reward event that had subscribers; with none, the value stays for the
    /// next reward.
    /// </summary>
    public Transform currentTrans;
    /// <summary>
    /// Both reward handlers share currentTrans, so whichever reward arrives first consumes it.
    /// </summary>
    private void OnAdVideoReward(string message)
    {
        Debug.Log("OnAdVideoReward.message: " + message);
        if(OnAdVideoRewardEvent != null)
        {
            Debug.Log("OnAdVideoReward.OnAdVideoRewardEvent: " + OnAdVideoRewardEvent);
            OnAdVideoRewardEvent(currentTrans);
            currentTrans = null;
        }
    }

    private void OnAdIntersitialReward(string message)
    {
        Debug.Log("OnAdIntersitialReward.message: " + message);
        if(OnAdIntersitialRewardEvent != null)
        {
            Debug.Log("OnAdVideoReward.OnAdIntersitialRewardEvent: " + OnAdIntersitialRewardEvent);
            OnAdIntersitialRewardEvent(currentTrans);
            currentTrans = null;
        }
    }

    /// <summary>
    /// The ready and close handlers use the message only for logging and forward a bare signal.
    /// </summary>
    private void OnAdVideoReady(string message)
    {
        Debug.Log("OnAdVideoReady.message: " + message);
        if (OnAdVideoReadyEvent != null)
        {
            OnAdVideoReadyEvent();
            return;
        }
    }

    private void OnAdIntersitialReady(string message)
    {
        Debug.Log("OnAdIntersitialReady.message: " + message);
        if (OnAdIntersitialReadyEvent != null)
        {
            OnAdIntersitialReadyEvent();
            return;
        }
    }

    private void OnAdVideoClose(string message)
    {
        Debug.Log("OnAdVideoClose.message: " + message);
        if (OnAdVideoCloseEvent != null)
        {
            OnAdVideoCloseEvent();
            return;
        }
    }
    
    private void OnAdIntersitialClose(string message)
    {
        Debug.Log("OnAdIntersitialClose.message: " + message);
        if (OnAdIntersitialCloseEvent != null)
        {
            OnAdIntersitialCloseEvent();
            return;
        }
    }
    #endregion
}
