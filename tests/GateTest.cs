/*
 * Checks the parental gate that UIManager shows on the canvas. Show starts the game, opens the
 * gate, counts its agree and refuse events in agreed and refused, and runs one frame. The tests
 * enter years through SettingsTest's keypad helper and check which ages count as adult, what the
 * date field shows and when the wrong sound plays.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GateTest : GameTest
{
    /// <summary>
    /// Path prefix of the gate's clone under the canvas, used by every keypad click.
    /// </summary>
    const string P = "Canvas/ParentalGate(Clone)/";
    int agreed, refused;

    ParentalGate Show()
    {
        StartGame();
        var gate = UIManager.instance.ShowParentalGate(GameObject.Find("Canvas").transform);
        gate.onParentAgree += () => agreed++;
        gate.onParentNotAgree += () => refused++;
        Host.Run(1f / 60);
        return gate;
    }

    [Fact]
    public void GateShowsLocalizedTextsAgreesOnAdultYearAndQuitRefuses()
    {
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", "German");
        var gate = Show();
        Assert.Equal("Bist du erwachsen?", gate.transform.Find("number/txt_msg1").GetComponent<Text>().text);
        Host.Click(P + "number/btn_1");
        Host.Click(P + "number/btn_delete");
        // Typing a digit and deleting it leaves nothing behind; a year for age 30 with a further
        // digit after it still gives one agreement.
        SettingsTest.Enter(P, SettingsTest.Year(30) + "9");
        Assert.Equal(1, agreed);
        Host.Click(P + "number/btn_quit");
        Assert.Equal(1, refused);
        // A second show returns the same gate, and its date field is empty again.
        Assert.Same(gate, UIManager.instance.ShowParentalGate(GameObject.Find("Canvas").transform));
        Assert.Equal("", gate.transform.Find("number/txt_date").GetComponent<Text>().text);
    }

    /// <summary>
    /// The bounds 16 and 100 both pass while 15 and 101 fail; a null age also fails.
    /// </summary>
    [Theory, InlineData(15, false), InlineData(16, true), InlineData(100, true), InlineData(101, false), InlineData(null, false)]
    public void GateAgreesOnlyOnAgesSixteenToHundred(int? age, bool accepted)
    {
        var gate = Show();
        var year = SettingsTest.Year(age);
        SettingsTest.Enter(P, year);
        Assert.Equal(accepted ? 1 : 0, agreed);
        // A refused year is cleared from the field and plays the wrong sound; an accepted one
        // stays shown and plays no wrong sound.
        Assert.Equal(accepted ? year : "", gate.transform.Find("number/txt_date").GetComponent<Text>().text);
        Assert.Equal(!accepted, GameObject.Find("[AudioManager]").GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip.name == "Sound/Effect/wrong"));
    }
}
