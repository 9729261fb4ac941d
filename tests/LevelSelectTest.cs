/*
 * Checks the level select scene for the "numbers" game. ChooseLevel puts the chosen level and win
 * flag into GameData before the scene loads, as if returning from a played level. On reads whether
 * an object is active under the canvas, and Open counts a level open when it has no lock, shows
 * its star row and its button is enabled. The tests trace saved stars and the completed count in
 * PlayerPrefs through the star animation and the unlocking of the next level.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTest : GameTest
{
    static bool On(string path) => GameObject.Find("Canvas/" + path) != null;
    /// <summary>
    /// A level is open only when all three hold: no lock shown, star row shown and button enabled.
    /// </summary>
    static bool Open(string level) => !On(level + "/lock") && On(level + "/allstar") && Find<Button>("Canvas/" + level).enabled;
    static Image Medal => Find<Image>("Canvas/medal");

    static void ChooseLevel(string level, bool won)
    {
        GameData.Instance.gameType = "numbers";
        GameData.Instance.gamelevel = level;
        GameData.Instance.showStar = won;
        LoadScene("chooselevel");
        // The medal is made black after loading, so a later white shows that the scene restored it
        // at the end of the animation.
        Medal.color = Color.black;
    }

    [Fact]
    public void LevelSelectShowsSavedStarsAndLocksThenFliesInTheWonStarAndUnlocksTheNext()
    {
        PlayerPrefs.SetInt("numbers_beginner_1", 3);
        PlayerPrefs.SetInt("numbers_beginner_completeNum", 29);
        ChooseLevel("2", true);
        Host.Run(0.1f);
        Assert.Equal("numbers", Medal.sprite.name);
        // Level 1 shows its 3 saved stars; with level 2 chosen, levels 1 and 2 are open and level
        // 3 is still locked.
        Assert.True(On("1/allstar/3/main") && Open("1") && Open("2") && !Open("3"));
        Assert.False(On("2/allstar/1/main"));
        Assert.Equal(Color.black, Medal.color);
        Host.Run(3f);
        Assert.True(On("2/allstar/1/main"));
        Assert.Equal(1, PlayerPrefs.GetInt("numbers_beginner_2"));
        // After 3 s the won star is shown, saved as 1 for level 2, and the completed count goes
        // from 29 to 30.
        Assert.Equal(30, PlayerPrefs.GetInt("numbers_beginner_completeNum"));
        Host.Run(2.1f);
        // By 5.1 s level 3 has been unlocked and the medal is white again.
        Assert.True(Open("3"));
        Assert.Equal(Color.white, Medal.color);
        Host.Click("Canvas/3");
        Host.Run(0.1f);
        Assert.Equal("maingame", Host.ActiveScene);
        Assert.Equal("3", GameData.Instance.gamelevel);
    }

    [Fact]
    public void WinOnLevelTenSavesTheStarAndUnlocksNothing()
    {
        PlayerPrefs.SetInt("numbers_beginner_10", 1);
        PlayerPrefs.SetInt("numbers_beginner_completeNum", 30);
        ChooseLevel("10", true);
        Host.Run(5.5f);
        Assert.Equal(Color.white, Medal.color);
        Assert.True(On("10/allstar/2/main"));
        // Winning again on level 10 raises its saved stars from 1 to 2; there is no next level,
        // and no exception may be logged.
        Assert.Equal(2, PlayerPrefs.GetInt("numbers_beginner_10"));
        Assert.DoesNotContain(Debug.log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void LockedLevelIgnoresTapsAndBackReturnsToStart()
    {
        // An empty level with no win opens only level 1, and a tap on the locked level 2 keeps the
        // scene.
        ChooseLevel("", false);
        Host.Run(0.1f);
        Assert.True(Open("1") && !Open("2"));
        Host.Click("Canvas/2");
        Host.Run(0.1f);
        Assert.Equal("chooselevel", Host.ActiveScene);
        Host.Click("Canvas/btn_quit");
        Host.Run(0.1f);
        Assert.Equal("Start", Host.ActiveScene);
    }
}
