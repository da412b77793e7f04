using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the sound effect sources; volume and mute apply to all of them, those made later included.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer Instance;

    private List<AudioSource> sources = new List<AudioSource>();
    private float volume = 1f;
    private bool isMuted;

    public float Volume
    {
        get { return volume; }
        set
        {
            volume = value;
            foreach (var i in sources)
            {
                i.volume = volume;
            }
        }
    }

    void Awake()
    {
        Instance = this;
    }

    public void MuteSounds(bool mute)
    {
        isMuted = mute;
        foreach (var i in sources)
        {
            i.mute = isMuted;
        }
    }

    /// <summary>
    /// Plays the clip looped on a new source, on a child object with the given name, after delay
    /// seconds.
    /// </summary>
    public void PlayLoopSound(AudioClip clip, float delay, string name)
    {
        GameObject sourceObject = new GameObject(name);
        sourceObject.transform.parent = transform;

        AudioSource source = sourceObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = true;
        source.volume = volume;
        source.mute = isMuted;
        source.PlayDelayed(delay);

        sources.Add(source);
    }

    public void CleanSources()
    {
        foreach (var i in sources)
        {
            i.Stop();
            Destroy(i.gameObject);
        }

        sources.Clear();
    }
}
