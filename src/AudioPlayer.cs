/*
 * Builds Resources-relative audio paths from bare file names and forwards play, stop and length
 * requests to AudioManager.Instance. Background music, sound effects and voice sit under the fixed
 * folders "Sound/BgMusic/", "Sound/Effect/" and "Sound/Voice/". Three on/off flags gate playback:
 * OnBgMusic covers music, OnSound covers PlayMusic and PlaySound, and OnVoice covers PlayVoice,
 * PlayEnglishVoice and StopVoice. Length queries and the effect stop calls ignore the flags. Only
 * the last background music name is remembered, so music switched back on restarts that track.
 */
using UnityEngine;

public class AudioPlayer
{
    /// <summary>
    /// Created on first access and then reused; it holds only the flags and the last music name,
    /// while all playback is delegated to AudioManager.Instance.
    /// </summary>
    static public AudioPlayer Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new AudioPlayer();
            }
            return m_instance;
        }
    }

    static AudioPlayer m_instance;

    public bool OnBgMusic
    {
        get
        {
            return m_onBgMusic;
        }
        // Turning the flag off stops the music at once. Turning it on replays the name last passed
        // to PlayBgMusic, so a track chosen while music was off starts now.
        set
        {
            m_onBgMusic = value;

            if (!m_onBgMusic)
            {
                AudioManager.Instance.StopBgMusic();
            }
            else
            {
                this.PlayBgMusic(bgMusicName);
            }
        }
    }

    //音效
    public bool OnSound
    {
        get
        {
            return m_onSound;
        }
        set
        {
            m_onSound = value;
        }
    }

    //语音
    public bool OnVoice
    {
        get
        {
            return m_onVoice;
        }
        set
        {
            m_onVoice = value;
        }
    }

    /// <summary>
    /// All three channels start enabled on every launch; nothing here stores these flags between
    /// runs.
    /// </summary>
    bool m_onBgMusic = true;
    bool m_onSound = true;
    bool m_onVoice = true;

    /// <summary>
    /// Written by PlayBgMusic even when music is off, so the OnBgMusic setter can restart the right
    /// track later.
    /// </summary>
    string bgMusicName = "";

    protected string GetBgMusicPath(string fileName)
    {
        return "Sound/BgMusic/" + fileName;
    }

    protected string GetVoicePath(string fileName, string lan)
    {
        // The folder from LanguageManager is joined with no slash added, unlike the lan branch
        // below.
        string lanFolder = LanguageManager.instance.GetVoiceFolder();
        // A non-empty lan overrides the language folder: ("hello", "English") gives
        // "Sound/Voice/English/hello". lan must not be null, because Length is read directly.
        if (lan.Length != 0)
        {
            lanFolder = lan + "/";
        }
        return "Sound/Voice/" + lanFolder + fileName;
    }

    protected string GetSoundEffectPath(string fileName)
    {
        // The same string is the Resources path in PlaySoundEffect and the key AudioManager uses
        // for play, stop and length. Play and stop calls must therefore pass the same file name.
        return "Sound/Effect/"+ fileName;
    }

    /// <summary>
    /// 此方法仅用于播放背景音乐
    /// </summary>
    /// <param name="fileName">音频文件名</param>
    public void PlayBgMusic(string fileName)
    {
        // Stored before the flag check, so a track requested while music is off is remembered for
        // the OnBgMusic setter.
        bgMusicName = fileName;
        if (OnBgMusic)
        {
            string path = GetBgMusicPath(fileName);
            AudioManager.Instance.PlayBgMusic(path);

        }
    }
    /// <summary>
    /// 播放任意音效
    /// </summary>
    public void PlayMusic(string fileName, float volume = 1f, bool isLoop = true, bool dontDestroy = false)
    {
        // Shares the effect folder and the OnSound flag with PlaySound. isLoop defaults to true,
        // so a call without arguments loops until StopMusicByPath gets the same name.
        if (OnSound)
        {
            string path = GetSoundEffectPath(fileName);
            AudioManager.Instance.PlayMusic(path, volume, isLoop, dontDestroy);
        }
    }
    /// <summary>
    /// 根据路径停止背景音乐
    /// </summary>
    public void StopMusicByPath(string fileName)
    {
        // Builds the path from the effect folder, matching PlayMusic. It is not gated by OnSound,
        // so a looping clip can still be stopped after sound is disabled.
        string path = GetSoundEffectPath(fileName);
        AudioManager.Instance.StopMusicByPath(path);
    }
    /// <summary>
    /// 播放音效事件
    /// </summary>
    public void PlaySound(string fileName, float volume = 1f, float delay = 0.0f)
    {
        if (OnSound)
        {
            string path = GetSoundEffectPath(fileName);
            AudioManager.Instance.PlaySoundEffect(path, volume, delay);
        }
    }
    /// <summary>
    /// 获取音效时长
    /// </summary>
    /// <returns></returns>
    public float GetSoundLength(string fileName)
    {
        // Uses the effect folder; for voice clips use GetVoiceLength, which resolves the language
        // folder.
        string path = GetSoundEffectPath(fileName);
        return AudioManager.Instance.GetSoundLength(path);
    }
    /// <summary>
    /// 停止播放音效
    /// </summary>
    public void StopSound(string fileName)
    {
        string path = GetSoundEffectPath(fileName);
        AudioManager.Instance.StopSoundEffect(path);
    }
    /// <summary>
    /// get the voice length by vioce name
    /// </summary>
    public float GetVoiceLength(string fileName, string lan = "")
    {
        string path = GetVoicePath(fileName, lan);
        Debug.Log("path: " + path);
        return AudioManager.Instance.GetSoundLength(path);
    }

    /// <summary>
    /// // Play voice by filename
    /// </summary>
    public void PlayVoice(string fileName, string lan = "", float volume = 1f, float delay = 0.0f)
    {
        if (OnVoice)
        {
            // Resolves the language folder the same way as GetVoiceLength and StopVoice, so the
            // same fileName and lan reach the same clip.
            string path = GetVoicePath(fileName, lan);
            Debug.Log("path: " + path);
            AudioManager.Instance.PlaySoundEffect(path, volume, delay, false);
        }
    }

    public void PlayEnglishVoice(string filename)
    {
        // Always uses the English folder whatever LanguageManager reports; the result equals
        // GetVoicePath(filename, "English").
        string path = "Sound/Voice/English/" + filename;
        if (OnVoice)
        {
            AudioManager.Instance.PlaySoundEffect(path, 1f, 0.0f, false);
        }
    }
    /// <summary>
    /// 停止语音
    /// </summary>
    public void StopVoice(string fileName, string lan = "")
    {
        // Gated by OnVoice, so while voice is off no stop request is sent to AudioManager.
        if (OnVoice)
        {
            string path = GetVoicePath(fileName, lan);
            Debug.Log("path: " + path);
            AudioManager.Instance.StopSoundEffect(path);
        }
    }
    /// <summary>
    /// 按钮声音
    /// </summary>
    public void PlayUIButtonSound()
    {
        this.PlaySound("button");
    }
    /// <summary>
    /// the sound when you make a mistake
    /// </summary>
    public void PlayWrongButtonSound()
    {
        PlaySound("wrong");
    }
	/// <summary>
	/// A clip that is found is named by its path and played through AudioManager; a missing one
	/// logs a warning.
	/// </summary>
	public void PlaySoundEffect( string soundname, float volume = 1.0f, float delay = 0.0f )
    {
        // When the global listener volume is below 0.01 the method returns before loading
        // anything, so nothing is played and no warning is logged. OnSound is not checked here.
        if (AudioListener.volume < 0.01f)
        {
            return;
        }
		string uri = GetSoundEffectPath(soundname);
        AudioClip clip = Resources.Load<AudioClip>(uri);
        if (clip)
        {
            // The loaded asset is renamed to its full resource path before AudioManager gets the
            // same path.
            clip.name = uri;
            AudioManager.Instance.PlaySoundEffect(uri, volume, delay);
            return;
        }
        Debug.LogWarning("Sound not found: " + uri);
    }

}
