// Stand-in for the native toast plugin bridge: a toast is logged.
using UnityEngine;

public class InternalAdapter
{
    static InternalAdapter instance;

    public static InternalAdapter getInstance()
    {
        if (instance == null)
        {
            instance = new InternalAdapter();
        }
        return instance;
    }

    public void makeToast(string msg)
    {
        Debug.Log("Toast: " + msg);
    }
}
