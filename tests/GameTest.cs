using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean scene, cleared player prefs, a new temporary data folder, no remote
/// switches and the game's singletons dropped, as in a fresh start of the game.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Clear();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
        Environment.SetEnvironmentVariable("GAME_SWITCHES", null);
        Environment.SetEnvironmentVariable("http_proxy", null);
        PlayerPrefs.DeleteAll();
        Host.SetScreen(1920, 1080);
        foreach (var type in typeof(GameData).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsInitOnly && !f.IsLiteral && (f.FieldType.Assembly == type.Assembly || typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType)))
                    f.SetValue(null, null);
        Host.SceneBuilder = name => { if (File.Exists(Layout(name))) Host.Load(Layout(name)); };
    }

    static string Layout(string scene) => Path.Combine(AppContext.BaseDirectory, "Scenes", scene + ".layout");

    /// <summary>Builds the objects of a scene from its layout under tests/Scenes, as if Unity had loaded it.</summary>
    protected static void LoadScene(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Host.Run(1f / 60);
    }

    /// <summary>The persistent objects that the first scene leaves: GameManager with the settings panel.</summary>
    protected static GameObject StartGame()
    {
        Host.Load(Layout("startAnimation"));
        var setting = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/GameSetting/GameSetting"), GameManager.instance.transform);
        setting.name = "GameSetting";
        return setting;
    }

    protected static T Find<T>(string path) => GameObject.Find(path).GetComponent<T>();

    protected static bool Logged(string text) => Debug.log.Any(l => l != null && l.Contains(text));

    public void Dispose()
    {
        Host.Clear();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
