// Stand-in for the native share plugin bridge: a saved picture is written as a PNG file under persistentDataPath.
using System;
using System.IO;
using UnityEngine;

public class ShareControllerScript
{
    public string gameObjectName { get; private set; }

    public void SetGameObjectNameForShare(string name)
    {
        gameObjectName = name;
    }

    /// <summary>
    /// There is no share sheet: the message and the picture's size are logged.
    /// </summary>
    public void ShareImage(string message, byte[] bytes, int length)
    {
        Debug.Log("ShareControllerScript.ShareImage " + message + " (" + length + " bytes)");
    }

    /// <summary>
    /// Writes the first length bytes to persistentDataPath/filename.png.
    /// </summary>
    public void SaveImage(string filename, byte[] bytes, int length)
    {
        string path = Path.Combine(Application.persistentDataPath, filename + ".png");
        File.WriteAllBytes(path, new ReadOnlySpan<byte>(bytes, 0, length));
        Debug.Log("ShareControllerScript.SaveImage " + path);
    }
}
