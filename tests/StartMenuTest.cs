/*
 * Tests the Start scene as it opens: localized labels, font and logo, menu music, ad requests and
 * progress bars. It also covers the difficulty picker on a first game, the rating prompt on later
 * starts, and where a game type leads. State is seeded through PlayerPrefs and GAME_LANGUAGE
 * before OpenMenu loads the scene and runs it 0.1 s.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartMenuTest : GameTest
{
    /// <summary>
    /// GameObject.Find sees only active objects, so a hidden page counts as not shown.
    /// </summary>
    static bool Shown(string page) => GameObject.Find("Canvas/" + page) != null;

    static void OpenMenu()
    {
        LoadScene("Start");
        Host.Run(0.1f);
    }

    [Fact]
    public void StartMenuLocalizesPlaysMusicRequestsAdsOpensDifficultyAndFillsBars()
    {
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", "ChineseSimplified");
        PlayerPrefs.SetInt("shapes_beginner_completeNum", 15);
        OpenMenu();
        Assert.Equal("给我们评分", Find<Text>("Canvas/btn_evalute/txt_evalute").text);
        Assert.Equal("形状", Find<Text>("Canvas/shapes/txt").text);
        Assert.Same(Resources.Load<Font>("Font/ChineseSimplified"), Find<Text>("Canvas/logic/txt").font);
        Assert.Equal("logo_ChineseSimplified", Find<Image>("Canvas/sign").sprite.name);
        Assert.Contains(AudioManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "Sound/BgMusic/bgm_ui");
        Assert.True(Logged("AdAdapter.showBanner") && Logged("AdAdapter.showNativeIconAd"));
        Assert.True(Shown("photopage"));
        // Bars read completeNum for the current difficulty. 15 beginner shape games give a half
        // bar, and numbers with none saved stays empty.
        Assert.Equal(0.5f, Find<Image>("Canvas/shapes/bar/main").fillAmount);
        Assert.Equal(0f, Find<Image>("Canvas/numbers/bar/main").fillAmount);
        // back from level select, the icon ad is asked for once per 30 s, not once per visit
        LoadScene("chooselevel");
        OpenMenu();
        int asked = Debug.log.Count(l => l.Contains("AdAdapter.showNativeIconAd"));
        Host.Run(30f, 0.25f);
        Assert.Equal(asked + 1, Debug.log.Count(l => l.Contains("AdAdapter.showNativeIconAd")));
    }

    [Theory]
    [InlineData(null, 0, true)]
    [InlineData("-25", 0, true)]
    [InlineData("-23", 0, false)]
    [InlineData(null, 1, false)]
    public void RatingPageOnEveryFourthStartADayApartUntilRated(string saved, int rated, bool shown)
    {
        // saved is an hour offset for the last prompt time: 25 h ago allows the prompt and 23 h
        // ago blocks it. isEvalute 1 blocks it regardless, and firstgame 1 keeps the difficulty
        // picker away.
        if (saved != null) PlayerPrefs.SetString("EvaluteTime", DateTime.Now.AddHours(int.Parse(saved)).ToString("yyyy/MM/dd HH:mm:ss"));
        PlayerPrefs.SetInt("isEvalute", rated);
        PlayerPrefs.SetInt("firstgame", 1);
        for (int i = 1; i <= 8; i++)
        {
            OpenMenu();
            // When allowed, the prompt shows on the fourth and eighth opening only.
            Assert.Equal(shown && i % 4 == 0, Shown("Evalute"));
            Assert.False(Shown("photopage"));
            if (!Shown("Evalute")) continue;
            // the prompt's time blocks it for a day; two days later the count restarts
            Assert.True(DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("EvaluteTime")) < TimeSpan.FromMinutes(1));
            OpenMenu();
            Assert.False(Shown("Evalute"));
            // Moving the saved time two days back lets the eighth opening show the prompt again.
            PlayerPrefs.SetString("EvaluteTime", DateTime.Now.AddDays(-2).ToString("yyyy/MM/dd HH:mm:ss"));
        }
    }

    [Fact]
    public void DifficultyPickerStoresChoiceRefreshesBarsAndShrinksOnlyTheFirstTime()
    {
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", "French");
        PlayerPrefs.SetInt("numbers_skilled_completeNum", 15);
        OpenMenu();
        Assert.Equal("Choisissez la difficulté", Find<Text>("Canvas/photopage/bg/Text").text);
        Assert.Equal("Débutant", Find<Text>("Canvas/photopage/bg/beginner/Label").text);
        Host.Click("Canvas/photopage/bg/skilled");
        Assert.Equal("skilled", GameData.Instance.difficultyLevel);
        Host.Click("Canvas/photopage/bg/btn_quit");
        // Leaving the picker refreshes the bars for skilled, whose 15 saved games give a half
        // numbers bar, and records the first game.
        Assert.Equal(0.5f, Find<Image>("Canvas/numbers/bar/main").fillAmount);
        Assert.Equal(1, PlayerPrefs.GetInt("firstgame"));
        Host.Run(0.5f);
        // On that first close the panel shrinks: it is part-scaled at 0.5 s and gone by 1.1 s.
        // Reopened later, it closes within one frame.
        Assert.InRange(Find<Transform>("Canvas/photopage/bg").localScale.x, 0.02f, 0.9f);
        Host.Run(0.6f);
        Assert.False(Shown("photopage"));
        Host.Click("Canvas/btn_difficulty");
        Host.Run(0.1f);
        Assert.True(Find<Toggle>("Canvas/photopage/bg/skilled").isOn);
        Host.Click("Canvas/photopage/bg/btn_quit");
        Host.Run(1f / 60);
        Assert.False(Shown("photopage"));
    }

    [Theory]
    [InlineData(0, "maingame", "1")]
    [InlineData(1, "chooselevel", "")]
    public void GameTypeOpensLevelSelectOnlyWhenLevelOneHasStars(int stars, string scene, string level)
    {
        // With zero stars on level 1, the game starts that level at once. With any star there, it
        // goes to level select with no level chosen.
        PlayerPrefs.SetInt("firstgame", 1);
        PlayerPrefs.SetInt("shapes_beginner_1", stars);
        OpenMenu();
        Host.Click("Canvas/shapes");
        Host.Run(0.1f);
        Assert.Equal(scene, Host.ActiveScene);
        Assert.Equal("shapes", GameData.Instance.gameType);
        Assert.Equal(level, GameData.Instance.gamelevel);
    }
}
