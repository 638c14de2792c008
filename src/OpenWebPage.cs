/*
 * Opens the Android store's details page for this app, built from its identifier, through one
 * lazily created instance.
 */
using UnityEngine;

public class OpenWebPage
{
    private static OpenWebPage _instance;
    public static OpenWebPage instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new OpenWebPage();
            }
            return _instance;
        }
    }

    public void OpenEvaluationAppstore()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
}
