/*
 * Tests the parental settings panel reached from the start menu. A numeric pad asks for a birth
 * year, and only then are the tabbed settings shown. Their buttons toggle audio, start a restore
 * or purchase, switch language and open links. Open waits out the splash and clicks the settings
 * button, and Enter types digits and presses check. Count reads the captured log to tell how many
 * times a link was opened.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTest : GameTest
{
    const string P = "Canvas/GameSetting/";

    /// <summary>
    /// Gives the birth year for an age, taken from the current year. A null age gives an empty
    /// string, so Enter presses check on an empty pad.
    /// </summary>
    internal static string Year(int? age) => age == null ? "" : (DateTime.Now.Year - age).ToString();

    /// <summary>Types the digits on the pad under root, then presses check.</summary>
    internal static void Enter(string root, string digits)
    {
        foreach (var c in digits) Host.Click(root + "number/btn_" + c);
        Host.Click(root + "number/btn_check");
    }

    /// <summary>
    /// Skips null log entries and counts matching lines, so a second opening of the same link shows
    /// as 2.
    /// </summary>
    static int Count(string text) => Debug.log.Count(l => l != null && l.Contains(text));

    static bool Active(GameObject s, string path) => s.transform.Find(path).gameObject.activeSelf;

    static GameObject Open()
    {
        var s = StartGame();
        // 2.1 s lets the splash load the Start scene, which it does at about two seconds.
        Host.Run(2.1f);
        Host.Click("Canvas/btn_setting");
        Host.Run(1f / 60);
        return s;
    }

    [Fact]
    public void ParentButtonOpensPadThenTabsSwitchesAndPages()
    {
        Environment.SetEnvironmentVariable("GAME_SWITCHES", "kefu");
        var s = Open();
        Assert.True(Active(s, "number"));
        Assert.False(Active(s, "setting"));
        Host.Click(P + "number/btn_quit");
        Assert.False(Active(s, "number"));
        Assert.Equal("GameManager", s.transform.parent.name);
        Host.Click("Canvas/btn_setting");
        var year = Year(30);
        // The test expects the pad to end up holding the year. That only works if the extra 9 is
        // ignored after four digits, delete removes the last year digit, and Substring(3) types
        // that digit back.
        foreach (var c in year + "9") Host.Click(P + "number/btn_" + c);
        Host.Click(P + "number/btn_delete");
        Enter(P, year.Substring(3));
        Assert.False(Active(s, "number"));
        var pages = new[] { "social", "keepeye", "score", "setting" };
        foreach (var tab in pages)
        {
            Host.Click(P + "setting/btn_" + tab);
            foreach (var page in pages) Assert.Equal(page == tab, Active(s, "setting/" + page));
        }
        Assert.True(GameObject.Find("[AudioManager]").GetComponent<AudioSource>().isPlaying);
        foreach (var t in new[] { "music", "sound", "voice" }) Host.Click(P + "setting/setting/toggle_" + t);
        Assert.False(AudioPlayer.Instance.OnBgMusic || AudioPlayer.Instance.OnSound || AudioPlayer.Instance.OnVoice);
        Assert.False(GameObject.Find("[AudioManager]").GetComponent<AudioSource>().isPlaying);
        Host.Click(P + "setting/setting/btn_restore");
        Assert.True(Logged("OnNoRestore"));
        Host.Click(P + "setting/setting/btn_removeadvertising");
        Assert.True(Logged("IapAdapter.purchase"));
        Host.Click(P + "setting/setting/btn_about");
        Host.Click(P + "setting/setting/btn_exchange");
        Assert.NotNull(GameObject.Find("Canvas/AboutUs"));
        Assert.NotNull(GameObject.Find("Canvas/UI_Exchange"));
        Host.Click(P + "setting/btn_quit");
        Assert.False(s.activeSelf);
        Assert.Equal("GameManager", s.transform.parent.name);
    }

    [Theory]
    [InlineData("English", "Rate Us", false)]
    [InlineData("Portuguese", "Avalie-nos", false)]
    [InlineData("French", "Notez-nous", false)]
    [InlineData("German", "Bewerte uns", false)]
    [InlineData("Spanish", "Valóranos", false)]
    [InlineData("Russian", "Оцените нас", false)]
    [InlineData("Italian", "Valutaci", false)]
    [InlineData("Dutch", "Beoordeel ons", false)]
    [InlineData("SimplifiedChiese", "给我们评分", true)]
    [InlineData("TraditionalChinese", "給我們評分", true)]
    [InlineData("Korean", "평가하기", false)]
    [InlineData("Japanese", "評価する", false)]
    public void LanguageButtonRelabelsSettingsAndStartMenu(string button, string rate, bool china)
    {
        // The start language is set to the other group, so every button changes it: Chinese rows
        // start in English and all other rows in ChineseSimplified.
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", china ? "English" : "ChineseSimplified");
        var s = Open();
        Enter(P, Year(30));
        Host.Click(P + "setting/setting/btn_chooselanguage");
        Host.Click(P + "setting/setting/chooseLanguage/Content/btn_" + button);
        Assert.False(Active(s, "setting/setting/chooseLanguage"));
        Assert.Equal(rate, s.transform.Find("setting/setting/btn_evaluation/txt_evaluation").GetComponent<Text>().text);
        Assert.Equal(rate, Find<Text>("Canvas/btn_evalute/txt_evalute").text);
        // The relabel also reaches the start menu's own rating label. The china social group is
        // shown only for the two Chinese buttons.
        Assert.Equal(china, Active(s, "setting/social/china"));
    }

    [Theory]
    [InlineData("setting/btn_evaluation", GameSettingCon.storeUrl)]
    [InlineData("setting/btn_serviceTerms", "Terms_of_sevrice")]
    [InlineData("setting/btn_privacypolicy", "Privacy_policy")]
    [InlineData("setting/btn_share", "ShareImage")]
    [InlineData("social/other/btn_twtter", GameSettingCon.twtterUrl)]
    [InlineData("social/other/btn_insta", GameSettingCon.instaUrl)]
    [InlineData("social/other/btn_facebook", GameSettingCon.facebookUrl)]
    [InlineData("social/other/btn_youtube", GameSettingCon.youtubeUrl)]
    [InlineData("social/china/btn_youku", "youku.com")]
    [InlineData("social/china/btn_microblog", GameSettingCon.microblogUrl)]
    public void LinkOpensAtOnceOrOnceAfterThePadWithAgeConfirm(string button, string page)
    {
        // The china social group holding these buttons is active only with a Chinese language.
        if (button.Contains("china")) Environment.SetEnvironmentVariable("GAME_LANGUAGE", "ChineseSimplified");
        var s = Open();
        Enter(P, Year(30));
        // The first path segment names the tab to open, setting or social.
        Host.Click(P + "setting/btn_" + button.Split('/')[0]);
        Host.Click(P + "setting/" + button);
        Assert.Equal(1, Count(page));
        // With isAgeConfirm set, a link asks for the pad again and opens only once a valid age is
        // entered. A later pad does not open that pending link again. This holds for a pad from
        // the settings button, one after the pad was quit, and one from the rest page's settings
        // button, so the count stays at 2.
        s.GetComponent<GameSettingCon>().isAgeConfirm = true;
        Host.Click(P + "setting/" + button);
        Assert.True(Active(s, "number"));
        Assert.Equal(1, Count(page));
        Enter(P, Year(30));
        Assert.Equal(2, Count(page));
        Host.Click("Canvas/btn_setting");
        Enter(P, Year(30));
        Assert.Equal(2, Count(page));
        Host.Click(P + "setting/btn_" + button.Split('/')[0]);
        Host.Click(P + "setting/" + button);
        Host.Click(P + "number/btn_quit");
        Host.Click("Canvas/btn_setting");
        Enter(P, Year(30));
        Assert.Equal(2, Count(page));
        // nor when the pad comes next from the rest page
        Host.Click(P + "setting/btn_" + button.Split('/')[0]);
        Host.Click(P + "setting/" + button);
        Host.Click(P + "number/btn_quit");
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefab/RelaxPage"), GameObject.Find("Canvas").transform);
        Host.Run(1f / 60);
        Host.Click("Canvas/RelaxPage(Clone)/btn_setting");
        Enter(P, Year(30));
        Assert.Equal(2, Count(page));
    }

    [Theory, InlineData(15, false), InlineData(16, true), InlineData(100, true), InlineData(101, false), InlineData(null, false)]
    public void PadAcceptsAgesSixteenToHundred(int? age, bool accepted)
    {
        var s = Open();
        Enter(P, Year(age));
        Assert.Equal(accepted, Active(s, "setting"));
        Assert.Equal(!accepted, Active(s, "number"));
        // The first test sets GAME_SWITCHES to kefu before using btn_about. This one sets none and
        // expects the button hidden.
        if (accepted) Assert.False(Active(s, "setting/setting/btn_about"));
        // The typed year is cleared whether it was accepted or not.
        Assert.Equal("", s.transform.Find("number/txt_date").GetComponent<Text>().text);
    }
}
