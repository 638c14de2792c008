using System;
using UnityEngine;

public class ScheduleManager : MonoBehaviour
{
    private Action action;

    // Runs the action after delay seconds, and every repeat seconds when repeat > 0. Scheduled work ends with the scene
    // it was scheduled in, unless sceneBound is false.
    public static void Schedule(Action action, float delay, bool sceneBound = true, float repeat = 0)
    {
        GameObject go = new GameObject("[ScheduleManager]");
        if (!sceneBound)
        {
            DontDestroyOnLoad(go);
        }
        ScheduleManager schedule = go.AddComponent<ScheduleManager>();
        schedule.action = action;
        if (repeat > 0)
        {
            schedule.InvokeRepeating("Run", delay, repeat);
        }
        else
        {
            schedule.Invoke("RunOnce", delay);
        }
    }

    private void Run()
    {
        action();
    }

    private void RunOnce()
    {
        Destroy(gameObject);
        action();
    }
}
