/*
 * Drives the eye-rest timer through game time and the settings panel. Play starts the game,
 * KeepEyeTab opens the settings panel on its keep-eye tab, and Page and Countdown read the rest
 * page under the canvas. The traces show the defaults: an hour of play, then a break of two
 * minutes whose countdown shows minutes and zero-padded seconds. Choices on the tab restart the
 * timers, and the mode switch removes the page and stops breaks until it is turned on again.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BreakTest : GameTest
{
    /// <summary>
    /// Null while no rest page is under the canvas.
    /// </summary>
    static GameObject Page => GameObject.Find("Canvas/RelaxPage");

    static string Countdown => Page.transform.Find("bg_time/txt_time").GetComponent<Text>().text;

    /// <summary>The splash, then the start menu, where play time runs.</summary>
    static void Play()
    {
        StartGame();
        Host.Run(2.1f);
    }

    /// <summary>The settings panel shown on its keep-eye tab.</summary>
    static Transform KeepEyeTab()
    {
        var panel = GameSettingCon.instance.transform;
        panel.gameObject.SetActive(true);
        // One frame lets the panel that was just activated run its setup before its tab button is
        // clicked.
        Host.Run(1f / 60);
        Host.Click(panel.Find("setting/btn_keepeye").gameObject);
        return panel.Find("setting/keepeye");
    }

    static void Click(Transform tab, string path) => Host.Click(tab.Find(path).gameObject);

    [Fact]
    public void RestPageCountsDownAfterPlayTimeOpensKeepEyeTabAndLeavesAfterBreak()
    {
        Play();
        // At 3590 s of play no page has come; by 3600 s it has, and 10 s into the break the
        // countdown shows 1:5x of a two-minute break.
        Host.Run(3590, 1);
        Assert.Null(Page);
        Host.Run(10, 1);
        Assert.Matches(@"^1:5\d$", Countdown);
        Host.Click("Canvas/RelaxPage/btn_setting");
        var panel = GameSettingCon.instance.transform;
        Assert.True(panel.gameObject.activeSelf && panel.Find("number").gameObject.activeSelf && panel.Find("setting/keepeye").gameObject.activeSelf);
        Assert.Equal("Canvas", panel.parent.name);
        // About 120 s after the page opened it is still there; 10 s later it has gone.
        Host.Run(110, 1);
        Assert.NotNull(Page);
        Host.Run(10, 1);
        Assert.Null(Page);
    }

    [Fact]
    public void AfterTheFirstSceneLoadsAgainTheModeSwitchStopsEveryBreak()
    {
        Play();
        Play();
        Click(KeepEyeTab(), "Model");
        // Even 3700 s, more than the hour of play, brings no page once the mode is switched off
        // after the reload.
        Host.Run(3700, 1);
        Assert.Null(Page);
    }

    /// <summary>
    /// Seconds are truncated: 125.7 s is 2 min 5.7 s and shows 2:05, and 59.9 s shows 0:59.
    /// </summary>
    [Theory]
    [InlineData(125.7f, "2:05")]
    [InlineData(59.9f, "0:59")]
    public void CountdownShowsMinutesAndZeroPaddedSeconds(float left, string shown)
    {
        var page = Object.Instantiate(Resources.Load<GameObject>("UIPrefab/RelaxPage"));
        page.GetComponent<UI_relaxpage>().SetTime(left);
        Assert.Equal(shown, page.transform.Find("bg_time/txt_time").GetComponent<Text>().text);
    }

    [Fact]
    public void ChoosingATimeRestartsItsTimer()
    {
        Play();
        Host.Run(600, 1);
        Click(KeepEyeTab(), "choosetime/GameTime/15minutes");
        // The 15-minute choice restarts the play timer: 895 s after it there is still no page,
        // though 600 + 895 s have been played in all.
        Host.Run(895, 1);
        Assert.Null(Page);
        Host.Run(100, 1);
        // The page opened at 900 s, so 95 s into the two-minute break the countdown shows about
        // 0:25.
        Assert.Matches(@"^0:\d\d$", Countdown);
        Click(KeepEyeTab(), "choosetime/RelaxTime/5minutes");
        Host.Run(2, 1);
        // Choosing 5 minutes during the break restarts its countdown, which 2 s later shows 4:58.
        Assert.Matches(@"^4:5\d$", Countdown);
    }

    [Fact]
    public void ModeOffRemovesPageAndStopsBreaksAndOnRestartsWithAnHourAndTwoMinutes()
    {
        Play();
        var tab = KeepEyeTab();
        Click(tab, "choosetime/GameTime/15minutes");
        Click(tab, "choosetime/RelaxTime/5minutes");
        Host.Run(905, 1);
        Assert.NotNull(Page);
        Click(tab, "Model");
        Host.Run(0.2f);
        Assert.Null(Page);
        Host.Run(3700, 1);
        Assert.Null(Page);
        // Turning the mode on again brings back the defaults, not the 15 and 5 minute choices: no
        // page at 3590 s, and 15 s later a countdown of 1:5x.
        Click(tab, "Model");
        Host.Run(3590, 1);
        Assert.Null(Page);
        Host.Run(15, 1);
        Assert.Matches(@"^1:5\d$", Countdown);
    }
}
