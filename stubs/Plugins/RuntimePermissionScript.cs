// Stand-in for the native runtime-permission plugin bridge: every request is granted by callback.
using UnityEngine;

public class RuntimePermissionScript
{
    string gameObjectName;

    public void setGameObjectName(string name)
    {
        gameObjectName = name;
    }

    public void requestRuntimePermissions(int requestCode, long permissions)
    {
        Debug.Log("RuntimePermissionScript.requestRuntimePermissions " + requestCode + " " + permissions);
        GameObject.Find(gameObjectName).SendMessage("onPermissionGranted", requestCode.ToString());
    }
}
