/*
 * Drives the level-select scene through the test host to check UI locking, parental-gate
 * placement, particles, screen measurement and delayed scene return, then checks plugin permission
 * callbacks, hints and quitting.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class UIHelpersTest : GameTest
{
    [Fact]
    public void UIManagerLocksInputPlacesPagesPlaysParticlesAndMeasuresTheScreen()
    {
        LoadScene("chooselevel");
        var ui = UIManager.instance;
        var input = Find<EventSystem>("EventSystem");
        ui.LockScreen();
        Host.Run(1f);
        // While the screen is locked, the quit click must leave the scene unchanged.
        Host.Click("Canvas/btn_quit");
        Host.Run(0.1f);
        Assert.Equal("chooselevel", Host.ActiveScene);
        ui.UnlockScreen();
        Host.Run(0.1f);
        Assert.True(input.enabled);
        ui.LockScreen(0.5f);
        Host.Run(0.1f);
        Assert.False(input.enabled);
        // The 0.5 second lock has now run 0.6 seconds in total, so input must be back on.
        Host.Run(0.5f);
        Assert.True(input.enabled);
        ui.LockScreen();
        ui.UnlockScreen();
        Host.Run(0.1f, 0.005f);
        Assert.True(input.enabled);
        var canvas = GameObject.Find("Canvas").transform;
        var gate = (RectTransform)ui.ShowParentalGate(canvas).transform;
        Assert.Same(canvas, gate.parent);
        Assert.True(gate.localScale == Vector3.one && gate.offsetMin == Vector2.zero && gate.offsetMax == Vector2.zero);
        // Asking again must return the same gate rather than a second instance.
        Assert.Same(gate, ui.ShowParentalGate(canvas).transform);
        ui.ShowParticle3D(canvas, new Vector3(1, 2, 0), "Particle/Prefab/Sparkleyellow");
        var spark = canvas.Find("Sparkleyellow(Clone)");
        Assert.True(spark.GetComponent<ParticleSystem>().isPlaying && spark.localPosition == new Vector3(1, 2, 0));
        // Height is 10 units and width follows the 1920 by 1080 aspect, about 17.778.
        Assert.Equal(10 * 1920f / 1080, ui.GetScreenSize().x, 3);
        Assert.Equal(10f, ui.GetScreenSize().y, 3);
        ui.BackGameSelectScene(0.5f);
        // 0.6 seconds outlasts the 0.5 second delay before the scene switches.
        Host.Run(0.6f);
        Assert.Equal("Start", Host.ActiveScene);
    }

    [Fact]
    public void PluginManagerReportsPermissionQuitsAndShowsHintsAsToasts()
    {
        bool? granted = null;
        PluginManager.Instance.OnPermissionAction = g => granted = g;
        PluginManager.Instance.RequestPermission();
        Assert.True(granted);
        // A denial arriving as a message must reset the callback result to false.
        GameObject.Find("[PluginManager]").SendMessage("onPermissionDenied", "100");
        Assert.False(granted);
        PluginManager.Instance.ShowHint("try again");
        Assert.True(Logged("Toast: try again"));
        PluginManager.Instance.QuitGame();
        Assert.True(Application.isQuit);
    }
}
