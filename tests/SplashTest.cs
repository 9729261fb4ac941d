/*
 * Runs the splash. Before 1.9 s, the hidden settings object gets a localized rating label and
 * product info is requested. By 2.1 s, the Start scene has loaded.
 */
using System;
using UnityEngine;
using Xunit;

public class SplashTest : GameTest
{
    [Fact]
    public void SplashFillsSettingsChecksPurchasesAndLoadsStartAfterTwoSeconds()
    {
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", "French");
        var setting = StartGame();
        Host.Run(1.9f);
        Assert.Equal("startAnimation", Host.ActiveScene);
        Assert.False(setting.activeSelf);
        Assert.False(string.IsNullOrEmpty(setting.transform.Find("setting/setting/btn_evaluation/txt_evaluation").GetComponent<UnityEngine.UI.Text>().text));
        Assert.True(Logged("OnProductRequestEnd"));
        Host.Run(0.2f);
        Assert.Equal("Start", Host.ActiveScene);
    }
}
