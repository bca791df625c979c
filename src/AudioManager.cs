using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects, each over the others, the background music and other music by Resources
/// path. It lives across scene loads; AudioListener.volume mutes all of it.
/// </summary>
public class AudioManager : MonoBehaviour
{
    static AudioManager s_instance;

    AudioSource m_effect;
    AudioSource m_bgMusic;
    string m_bgMusicPath;
    Dictionary<string, AudioSource> m_musics = new Dictionary<string, AudioSource>();

    public static AudioManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<AudioManager>();
                s_instance.m_effect = go.AddComponent<AudioSource>();
                s_instance.m_bgMusic = go.AddComponent<AudioSource>();
                // The child's choice in the menu list holds from the start.
                AudioListener.volume = PlayerPrefs.GetInt("audio", 1);
            }
            return s_instance;
        }
    }

    public void PlaySoundEffect(string path, float volume = 1, float delay = 0)
    {
        if (delay > 0)
        {
            StartCoroutine(PlaySoundEffectLater(path, volume, delay));
            return;
        }
        m_effect.PlayOneShot(Resources.Load<AudioClip>(path), volume);
    }

    IEnumerator PlaySoundEffectLater(string path, float volume, float delay)
    {
        yield return new WaitForSeconds(delay);
        PlaySoundEffect(path, volume);
    }

    /// <summary>
    /// The track goes on without a restart when it is already playing.
    /// </summary>
    public void PlayBgMusic(string path, bool loop)
    {
        m_bgMusic.loop = loop;
        if (m_bgMusic.isPlaying && m_bgMusicPath == path)
        {
            return;
        }
        m_bgMusic.Stop();
        m_bgMusicPath = path;
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        m_bgMusic.clip = Resources.Load<AudioClip>(path);
        m_bgMusic.Play();
    }

    /// <summary>
    /// Starts music beside the background music and returns the id that stops it.
    /// </summary>
    public string PlayMusic(string path, float volume, bool loop, bool isStopOther)
    {
        if (isStopOther)
        {
            foreach (string id in new List<string>(m_musics.Keys))
            {
                StopMusicByGUID(id);
            }
        }
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>(path);
        source.volume = volume;
        source.loop = loop;
        source.Play();
        string guid = Guid.NewGuid().ToString();
        m_musics[guid] = source;
        return guid;
    }

    public void StopMusicByGUID(string guid)
    {
        AudioSource source;
        if (m_musics.TryGetValue(guid, out source))
        {
            source.Stop();
            Destroy(source);
            m_musics.Remove(guid);
        }
    }
}
