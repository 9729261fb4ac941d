// Stand-in for the native billing plugin bridge: answers unpaid, calling back by SendMessage on the object it was given.
using System;
using System.Text.Json;
using UnityEngine;

public class IapAdapter
{
    static IapAdapter instance;

    public static IapAdapter getInstance()
    {
        if (instance == null)
        {
            instance = new IapAdapter();
        }
        return instance;
    }

    /// <summary>
    /// Text last copied with CopyToClip.
    /// </summary>
    public static string clipboard { get; private set; }

    string gameObjectName;

    public void setGameObjectName(string name)
    {
        gameObjectName = name;
    }

    void Send(string method, string message)
    {
        Debug.Log("IapAdapter -> " + gameObjectName + "." + method + "(" + message + ")");
        GameObject.Find(gameObjectName).SendMessage(method, message);
    }

    public void checkIAP()
    {
        Send("OnProductRequestBegin", "");
        Send("OnProductRequestEnd", "");
    }

    public void query()
    {
        Send("OnProductRequestBegin", "");
        Send("OnProductRequestEnd", "");
    }

    /// <summary>
    /// Nothing is ever paid here: every purchase fails.
    /// </summary>
    public void purchase(string productId, string skuType, int price, string productName, string productDesc)
    {
        Debug.Log("IapAdapter.purchase " + productId + " " + skuType + " " + price + " " + productName);
        Send("OnPurchaseFailed", "{\"product_id\":" + JsonSerializer.Serialize(productId) + "}");
    }

    public void restore()
    {
        Send("OnNoRestore", "");
    }

    public void UseRedemptionCode(string code)
    {
        Debug.Log("IapAdapter.UseRedemptionCode refused: " + code);
    }

    public void CopyToClip(string msg)
    {
        clipboard = msg;
    }

    /// <summary>
    /// On when named in the comma-separated environment variable GAME_SWITCHES.
    /// </summary>
    public bool SwitchState(string switchName)
    {
        string on = Environment.GetEnvironmentVariable("GAME_SWITCHES") ?? "";
        return Array.IndexOf(on.Split(',', StringSplitOptions.TrimEntries), switchName) >= 0;
    }

    /// <summary>
    /// WeChat is not installed here.
    /// </summary>
    public bool GoWechat()
    {
        return false;
    }
}
