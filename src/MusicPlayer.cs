using UnityEngine;

/// <summary>
/// Plays the scene's music clip on a looping source; other scripts reach it through Instance.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    public static MusicPlayer Instance;

    public AudioClip music;

    private AudioSource source;

    public float Volume
    {
        get { return source.volume; }
        set { source.volume = value; }
    }

    void Awake()
    {
        Instance = this;

        source = gameObject.AddComponent<AudioSource>();
        source.clip = music;
        source.loop = true;
        source.Play();
    }

    public void MuteMusic(bool mute)
    {
        source.mute = mute;
    }
}
