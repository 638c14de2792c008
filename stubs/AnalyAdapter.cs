// Stand-in for the publisher's analytics bridge (a Java plug-in on a phone): the store's rating page, answered with
// OnRateusSucced to the game's object that setGameObjectName named, and the payments it reports, logged.
using UnityEngine;

public class AnalyAdapter
{
    static AnalyAdapter instance = new AnalyAdapter();
    string gameObjectName;

    public static AnalyAdapter getInstance() { return instance; }
    public void setGameObjectName(string name) { gameObjectName = name; }
    public void rateus()
    {
        Debug.Log("store: rating page");
        GameObject.Find(gameObjectName).SendMessage("OnRateusSucced");
    }
    public void payProp(int price, string productId, int count, int coins) { Debug.Log("analytics: payProp " + productId + " for " + price); }
}
