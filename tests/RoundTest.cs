/*
 * Plays the drag-and-drop matching round of the maingame scene and the level-up celebration that
 * follows it. Input and time are driven through Host. Round sets the shared GameData choice before
 * loading the scene, and Win fills the slots by trial. The tests check sounds, the dragon's
 * animator state, the card's return, the star flag, when the celebration appears and which scene
 * follows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTest : GameTest
{
    static Transform Round(string difficulty)
    {
        GameData.Instance.difficultyLevel = difficulty;
        GameData.Instance.gameType = "colors";
        GameData.Instance.gamelevel = "1";
        LoadScene("maingame");
        Host.Run(0.6f);
        // The round prefab is chosen by difficulty, so its clone is named after it, e.g.
        // game_beginner(Clone).
        return GameObject.Find("Canvas/main/game_" + difficulty + "(Clone)").transform;
    }

    static bool Playing(string clip) =>
        GameObject.Find("[AudioManager]").GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name.EndsWith(clip));

    /// <summary>Drops the card on every empty slot in turn until the round is won.</summary>
    static void Win(Transform round)
    {
        var drag = round.Find("drag").gameObject;
        var slots = round.Find("choose").Cast<Transform>().ToList();
        // The right slot for each card is unknown, so every empty slot is tried, for as many
        // passes as there are slots; a wrong drop leaves its slot empty. The Where filter is lazy,
        // so childCount and drag.activeSelf are re-read before each drop, and dropping stops once
        // the card is gone.
        for (int pass = 0; pass < slots.Count; pass++)
            foreach (var slot in slots.Where(s => s.childCount == 0 && drag.activeSelf))
            {
                Host.Drag(drag, slot.position);
                Host.Run(0.6f);
            }
    }

    [Fact]
    public void MatchingEverySlotWinsShowsLevelUpAndReturnsToLevels()
    {
        var round = Round("novlce");
        Assert.Contains(round.Find("drag/main").GetComponent<Image>().sprite.name, new[] { "1", "2", "3" });
        Assert.Contains(new[] { "bgm_game1", "bgm_game2", "bgm_game3" }, Playing);
        Win(round);
        Assert.All(round.Find("choose").Cast<Transform>(), s => Assert.Equal("box(Clone)", s.Cast<Transform>().Single().name));
        // After the win, showStar is set and the quit button is disabled. The celebration appears
        // between 1.3 and 1.5 s later, and about 5 s after that level select loads.
        Assert.True(GameData.Instance.showStar);
        Assert.False(Find<Button>("Canvas/btn_quit").enabled);
        Host.Run(1.3f);
        Assert.Null(GameObject.Find("Canvas/levelup(Clone)"));
        Host.Run(0.2f);
        Assert.NotNull(GameObject.Find("Canvas/levelup(Clone)"));
        Host.Run(5f);
        Assert.Equal("chooselevel", Host.ActiveScene);
    }

    [Fact]
    public void WrongDropPlaysWrongSoundAndReturnsTheCardLeavingTheSlot()
    {
        var round = Round("beginner");
        var drag = round.Find("drag").gameObject;
        Transform one = round.Find("choose/1"), two = round.Find("choose/2");
        var start = drag.transform.position;
        Host.Drag(drag, one.position);
        // Slot 1 gets a child only on a right drop. Dropping the next card onto that occupied slot
        // makes the drop wrong either way.
        if (one.childCount == 1)
        {
            // That was the right slot: the next card belongs to slot 2.
            Host.Run(0.6f);
            Host.Drag(drag, one.position);
        }
        Assert.True(Playing("wrong"));
        Assert.Equal("unhappy", round.Find("drgon").GetComponent<Animator>().currentState);
        // grabbed again on its way back, it still goes home to where it first started
        Host.Run(0.1f);
        Host.Drag(drag, one.position);
        Host.Run(0.3f);
        // 0.4 s after the wrong drop, the card is back within 0.01 of its start and no slot kept
        // it.
        Assert.True(Vector3.Distance(start, drag.transform.position) < 0.01f);
        Assert.True(one.childCount <= 1 && two.childCount == 0);
    }

    [Fact]
    public void QuitFromTheCelebrationIsNotFollowedByTheRoundsSceneChange()
    {
        Win(Round("beginner"));
        Host.Run(1.5f);
        Host.Click("Canvas/levelup(Clone)/LevelUp2/btn_quit");
        Host.Run(6f);
        // Quitting 1.5 s after the win leads to Start. Six seconds later, the round's own change
        // to level select has not replaced it.
        Assert.Equal("Start", Host.ActiveScene);
    }

    [Fact]
    public void NoStarFlagOnceTheLevelHasThreeStars()
    {
        // Stars are saved per type, difficulty and level, as in colors_beginner_1. A value of 3
        // keeps the star flag off.
        PlayerPrefs.SetInt("colors_beginner_1", 3);
        Win(Round("beginner"));
        Assert.False(GameData.Instance.showStar);
    }

    [Fact]
    public void QuitReturnsToLevelSelect()
    {
        Round("beginner");
        Host.Click("Canvas/btn_quit");
        Host.Run(1f / 60);
        Assert.Equal("chooselevel", Host.ActiveScene);
    }

    [Fact]
    public void LevelUpBalloonsRiseAndPopOnTapAndQuitReturnsToStart()
    {
        LoadScene("tools");
        var levelup = UIManager.instance.ShowLevelUpInCanvas(GameObject.Find("Canvas").transform);
        Host.Run(0.1f);
        var balloons = levelup.Find("LevelUp2").Cast<Transform>().Where(t => t.gameObject.activeSelf && t.gameObject.tag == "game").ToList();
        Assert.InRange(balloons.Count, 35, 39);
        var heights = balloons.Select(b => b.position.y).ToList();
        Host.Run(0.5f);
        Assert.All(balloons.Zip(heights), p => Assert.True(p.First.position.y > p.Second));
        // The tools scene's ball sits at the origin; touch a balloon clear of it.
        var touched = balloons.First(b => ((Vector2)b.position).magnitude > 1.5f);
        Assert.Equal("balloon" + touched.name + "-1", touched.GetComponent<SpriteRenderer>().sprite.name);
        Host.Touch(Camera.main.WorldToScreenPoint(touched.position));
        // A touch pops exactly one balloon: its collider goes off and its sprite moves from the -1
        // frame to the -2 frame. It then fades and is destroyed within 0.6 s, which Unity's
        // overloaded == reports as null.
        var popped = balloons.Single(b => !b.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("balloon" + popped.name + "-2", popped.GetComponent<SpriteRenderer>().sprite.name);
        Host.Run(0.25f);
        Assert.InRange(popped.GetComponent<SpriteRenderer>().color.a, 0.01f, 0.99f);
        Host.Run(0.35f);
        Assert.True(popped == null);
        Assert.Equal(balloons.Count - 1, balloons.Count(b => b != null));
        Host.Click(levelup.Find("LevelUp2/btn_quit").gameObject);
        Host.Run(1f / 60);
        Assert.Equal("Start", Host.ActiveScene);
    }
}
