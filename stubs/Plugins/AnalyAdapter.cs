// Stand-in for the native analytics plugin bridge: rating requests and payments are logged.
using UnityEngine;

public class AnalyAdapter
{
    static AnalyAdapter instance;

    public static AnalyAdapter getInstance()
    {
        if (instance == null)
        {
            instance = new AnalyAdapter();
        }
        return instance;
    }

    /// <summary>
    /// The object the native side calls back (OnRateusSucced); the host sends that reply.
    /// </summary>
    public string gameObjectName { get; private set; }

    public void setGameObjectName(string name)
    {
        gameObjectName = name;
    }

    public void rateus()
    {
        Debug.Log("AnalyAdapter.rateus");
    }

    public void payProp(int cash, string item, int amount, int price)
    {
        Debug.Log("AnalyAdapter.payProp " + cash + " " + item + " " + amount + " " + price);
    }
}
