using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays clips loaded from Resources by path, on AudioSources of an object kept across scene
/// loads: one looping background music source, sounds kept by path, one-shot effects and voices.
/// </summary>
public class AudioManager : MonoBehaviour
{
    static AudioManager m_instance;

    public static AudioManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("[AudioManager]").AddComponent<AudioManager>();
                DontDestroyOnLoad(m_instance.gameObject);
            }
            return m_instance;
        }
    }

    AudioSource bgSource;
    AudioSource voiceSource;
    List<AudioSource> effectSources = new List<AudioSource>();
    Dictionary<string, AudioSource> musicSources = new Dictionary<string, AudioSource>();

    void Awake()
    {
        bgSource = gameObject.AddComponent<AudioSource>();
        bgSource.loop = true;
        voiceSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// The clip is named by its path, so a source playing it can be found by that path.
    /// </summary>
    AudioClip LoadClip(string path)
    {
        AudioClip clip = Resources.Load<AudioClip>(path);
        if (clip == null)
        {
            Debug.LogWarning("Sound not found: " + path);
            return null;
        }
        clip.name = path;
        return clip;
    }

    /// <summary>
    /// The same path keeps playing; another path replaces it.
    /// </summary>
    public void PlayBgMusic(string path)
    {
        if (bgSource.isPlaying && bgSource.clip.name == path)
        {
            return;
        }
        AudioClip clip = LoadClip(path);
        if (clip != null)
        {
            bgSource.clip = clip;
            bgSource.Play();
        }
    }

    public void StopBgMusic()
    {
        bgSource.Stop();
    }

    /// <summary>
    /// Plays on a source of its own until StopMusicByPath. Without dontDestroy that source belongs
    /// to the current scene and goes with it.
    /// </summary>
    public void PlayMusic(string path, float volume, bool isLoop, bool dontDestroy)
    {
        AudioClip clip = LoadClip(path);
        if (clip == null)
        {
            return;
        }
        StopMusicByPath(path);
        GameObject holder = new GameObject(path);
        if (dontDestroy)
        {
            holder.transform.SetParent(transform);
        }
        AudioSource source = holder.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.loop = isLoop;
        source.Play();
        musicSources[path] = source;
    }

    public void StopMusicByPath(string path)
    {
        AudioSource source;
        if (musicSources.TryGetValue(path, out source) && source != null)
        {
            source.Stop();
            Destroy(source.gameObject);
        }
        musicSources.Remove(path);
    }

    /// <summary>
    /// Plays a clip once after delay seconds. Effects may overlap; a voice (isEffect false) takes
    /// the one voice source, so a new voice cuts off the one speaking.
    /// </summary>
    public void PlaySoundEffect(string path, float volume = 1f, float delay = 0f, bool isEffect = true)
    {
        AudioClip clip = LoadClip(path);
        if (clip != null)
        {
            StartCoroutine(PlayClip(clip, volume, delay, isEffect));
        }
    }

    IEnumerator PlayClip(AudioClip clip, float volume, float delay, bool isEffect)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        AudioSource source = voiceSource;
        if (isEffect)
        {
            source = effectSources.Find(s => !s.isPlaying);
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
                effectSources.Add(source);
            }
        }
        source.clip = clip;
        source.volume = volume;
        source.Play();
    }

    public float GetSoundLength(string path)
    {
        AudioClip clip = LoadClip(path);
        return clip != null ? clip.length : 0f;
    }

    public void StopSoundEffect(string path)
    {
        if (voiceSource.clip != null && voiceSource.clip.name == path)
        {
            voiceSource.Stop();
        }
        foreach (AudioSource source in effectSources)
        {
            if (source.clip.name == path)
            {
                source.Stop();
            }
        }
    }
}
