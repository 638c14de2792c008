// Stand-ins for the publisher's device bridges (Java plug-ins on a phone): the toast, sharing, runtime permissions,
// answered to the game's object that setGameObjectName named, and quitting the game.
using UnityEngine;

public class InternalAdapter
{
    static InternalAdapter instance = new InternalAdapter();
    public static InternalAdapter getInstance() { return instance; }
    public void makeToast(string msg) { Debug.Log("toast: " + msg); }
}

public class ShareControllerScript
{
    public void SetGameObjectNameForShare(string name) { }
}

public class RuntimePermissionScript
{
    string gameObjectName;
    public void setGameObjectName(string name) { gameObjectName = name; }
    public void requestRuntimePermissions(int requestCode, long permissions)
    {
        GameObject.Find(gameObjectName).SendMessage("onPermissionGranted", requestCode.ToString());
    }
}

public class AndroidHelper
{
    public static AndroidHelper getObj() { return new AndroidHelper(); }
    public void Call(string method)
    {
        if (method == "quitGame") Application.Quit();
    }
}
