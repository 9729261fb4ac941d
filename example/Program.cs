// The start: does the host's (Unity's) part for the first scene, then runs the game until it reaches the start menu.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        Host.Load(Path.Combine(AppContext.BaseDirectory, "startAnimation.layout"));
        var setting = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/GameSetting/GameSetting"), GameObject.Find("GameManager").transform);
        setting.name = "GameSetting";
        Host.RunUntil(() => Host.ActiveScene == "Start", 5f);
        Console.WriteLine("Scene: " + Host.ActiveScene);
        return 0;
    }
}
