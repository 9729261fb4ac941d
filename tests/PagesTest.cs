/*
 * Checks the pages that LorroFenUIManager and UIManager show on the canvas: gift code, about and
 * rating. Canvas starts the game, runs one frame and returns the canvas that the pages are placed
 * on. Remote switches come from GAME_SWITCHES, and the plugin side is seen only through log lines,
 * IapAdapter.clipboard, Application.lastOpenedURL and callbacks sent with SendMessage. The last
 * test stores a past time under "intervalTime" and checks what a regained focus does with it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PagesTest : GameTest
{
    static Transform Canvas()
    {
        StartGame();
        Host.Run(1f / 60);
        return GameObject.Find("Canvas").transform;
    }

    [Fact]
    public void GiftCodeReachesPluginWhichRefusesIt()
    {
        LorroFenUIManager.instance.ShowExchangePage(Canvas());
        Find<InputField>("Canvas/UI_Exchange/InputField").text = "GIFT42";
        Host.Click("Canvas/UI_Exchange/btn_confirm");
        Assert.True(Logged("UseRedemptionCode refused: GIFT42"));
    }

    [Fact]
    public void AboutShowsWeChatBySwitchCopiesAccountConfirmsAndDialsPhone()
    {
        var canvas = Canvas();
        LorroFenUIManager.instance.ShowAboutPage(canvas);
        Host.Run(1f / 60);
        // Without the "wechat" switch the WeChat button is hidden; the page is then closed and
        // shown again with the switch set.
        Assert.False(canvas.Find("AboutUs/btn_wechat").gameObject.activeSelf);
        Host.Click("Canvas/AboutUs/btn_quit");
        Host.Run(1f / 60);
        Environment.SetEnvironmentVariable("GAME_SWITCHES", "wechat");
        LorroFenUIManager.instance.ShowAboutPage(canvas);
        Host.Run(1f / 60);
        Host.Click("Canvas/AboutUs/btn_wechat");
        Assert.Equal("LorroFen-Game", IapAdapter.clipboard);
        Host.Click("Canvas/AboutUs/bg1/btn_confirm");
        Assert.False(canvas.Find("AboutUs/bg1").gameObject.activeSelf);
        Host.Click("Canvas/AboutUs/btn_phone");
        Assert.Equal("tel://0000-00000000", Application.lastOpenedURL);
    }

    [Fact]
    public void RatingPromptsOpenStoreAskRatingAndARatingHidesTheRateButtonForGood()
    {
        Environment.SetEnvironmentVariable("GAME_SWITCHES", "showMarket");
        var canvas = Canvas();
        UIManager.instance.ShowEvalute(canvas);
        Host.Run(1f / 60);
        Assert.Equal("Do you enjoy this game? Please rate us!", Find<Text>("Canvas/Evalute/bg/txt_msg").text);
        Host.Click("Canvas/Evalute/bg/bg_yes");
        Assert.Contains("kidsgame", Application.lastOpenedURL);
        Host.Click("Canvas/Evalute/bg/bg_no");
        Host.Run(1f / 60);
        LorroFenUIManager.instance.ShowLorroFenEvalute(canvas);
        LorroFenUIManager.instance.ShowUnlockPage(canvas);
        Host.Run(1f / 60);
        // Both the unlock button and the page's yes button ask for a rating, so two rateus lines
        // are logged.
        Host.Click("Canvas/evaluteUnlock");
        Host.Click("Canvas/Evalute/btn_yes");
        Assert.Equal(2, Debug.log.FindAll(l => l == "AnalyAdapter.rateus").Count);
        // The rating callback goes to the analytics adapter's object, which closes the rating page
        // and hides the unlock button.
        GameObject.Find(AnalyAdapter.getInstance().gameObjectName).SendMessage("OnRateusSucced");
        Host.Run(1f / 60);
        Assert.Null(GameObject.Find("Canvas/Evalute"));
        Assert.False(canvas.Find("evaluteUnlock").gameObject.activeSelf);
        // The unlock page is destroyed and built anew, so its hidden state on reshowing cannot
        // come from the old object.
        UnityEngine.Object.Destroy(canvas.Find("evaluteUnlock").gameObject);
        Host.Run(1f / 60);
        LorroFenUIManager.instance.ShowUnlockPage(canvas);
        Host.Run(1f / 60);
        Assert.False(canvas.Find("evaluteUnlock").gameObject.activeSelf);
    }

    [Fact]
    public void FiveSecondsAwayAfterGoingToRateSetsIsEvalute()
    {
        Canvas();
        GameManager.instance.SetisShowEvalute();
        // Regaining focus right after going to rate leaves isEvalute at 0.
        Host.Focus(true);
        Assert.Equal(0, PlayerPrefs.GetInt("isEvalute"));
        // A leave time 5 s in the past, in the format yyyy/MM/dd HH:mm:ss, makes the next focus
        // set isEvalute to 1.
        PlayerPrefs.SetString("intervalTime", DateTime.Now.AddSeconds(-5).ToString("yyyy/MM/dd HH:mm:ss"));
        Host.Focus(true);
        Assert.Equal(1, PlayerPrefs.GetInt("isEvalute"));
    }
}
