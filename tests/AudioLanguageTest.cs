/*
 * Checks audio routing and language selection through AudioPlayer and LanguageManager. Playing
 * finds a clip by its resource path among the AudioSources under AudioManager, so each assert
 * shows which folder a kind of sound came from. The switch tests flip OnSound, OnVoice and
 * OnBgMusic and check that each gates only its own kind. The language theory sets the system
 * language before LanguageManager is first used, since the base class has dropped the singletons.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioLanguageTest : GameTest
{
    static bool Playing(string path) => AudioManager.Instance.GetComponentsInChildren<AudioSource>().Any(s => s.isPlaying && s.clip.name == path);

    [Fact]
    public void AudioPlaysEachKindFromItsFolderGatedByItsSwitch()
    {
        var audio = AudioPlayer.Instance;
        audio.PlayBgMusic("bgm_ui");
        audio.PlaySound("button");
        audio.PlayMusic("loading", 1f, true, true);
        audio.PlayVoice("hello");
        Assert.True(Playing("Sound/BgMusic/bgm_ui") && Playing("Sound/Effect/button") && Playing("Sound/Effect/loading"));
        // No clip exists for the voice, so the player logs the full path it tried, which names the
        // English voice folder.
        Assert.True(Logged("Sound not found: Sound/Voice/English/hello"));
        Assert.Equal(0.5f, audio.GetSoundLength("wrong"));
        // After 0.6 s the short button effect has ended, while the looped "loading" music plays on
        // until StopMusicByPath.
        Host.Run(0.6f);
        Assert.False(Playing("Sound/Effect/button"));
        audio.StopMusicByPath("loading");
        Assert.False(Playing("Sound/Effect/loading"));
        audio.OnSound = false;
        audio.OnVoice = false;
        Debug.log.Clear();
        audio.PlaySound("wrong");
        audio.PlayMusic("loading", 1f, true, true);
        audio.PlayVoice("hello");
        // With sound and voice off, neither effect nor music plays and the voice is not even
        // tried, so no log line mentions it; background music has its own switch and keeps
        // playing.
        Assert.False(Playing("Sound/Effect/wrong") || Playing("Sound/Effect/loading") || Logged("hello"));
        Assert.True(Playing("Sound/BgMusic/bgm_ui"));
    }

    [Fact]
    public void MusicStopsWhenSwitchedOffAndResumesTheLastTrackWhenSwitchedOn()
    {
        var audio = AudioPlayer.Instance;
        audio.PlayBgMusic("bgm_ui");
        audio.OnBgMusic = false;
        // A track asked for while music is off does not play but is kept; switching on plays
        // bgm_game1, the last one asked for, not bgm_ui.
        audio.PlayBgMusic("bgm_game1");
        Assert.False(Playing("Sound/BgMusic/bgm_ui") || Playing("Sound/BgMusic/bgm_game1"));
        audio.OnBgMusic = true;
        Assert.True(Playing("Sound/BgMusic/bgm_game1"));
    }

    /// <summary>
    /// "ChineseSimplified" gives Chinese strings, the Chinese font and Chinese voices, while
    /// "Chinese" falls back to English for all three.
    /// </summary>
    [Theory]
    [InlineData("ChineseSimplified", "给我们评分", "ChineseSimplified", "Chinese")]
    [InlineData("Chinese", "Rate Us", "English", "English")]
    public void LanguageFollowsTheSystemAtFirstUseWithItsStringsFontAndVoices(string system, string rate, string font, string voices)
    {
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", system);
        Assert.Equal(rate, LanguageManager.instance.GetTargetStr("Rate Us"));
        Assert.Same(Resources.Load<Font>("Font/" + font), LanguageManager.instance.GetFont());
        AudioPlayer.Instance.PlayVoice("hello");
        Assert.True(Logged("Sound/Voice/" + voices + "/hello"));
    }
}
