/*
 * Links the option sliders and mute toggles to the SoundPlayer and MusicPlayer singletons and
 * keeps their state in PlayerPrefs. Start applies the saved values, and each later change is
 * written and saved at once.
 */
using UnityEngine;

public class SoundController : MonoBehaviour 
{
    public string soundMuteKey = "SoundMute";
    public string musicMuteKey = "MusicMute";
    public string soundValueKey = "SoundValue";
    public string musicValueKey = "MusicValue";

    public UISlider sfxVolumeSlider;
    public UISlider musicVolumeSlider;

    public GameObject soundFlag;
    public GameObject musicFlag;

    public bool isSoundMuted;
    public bool isMusicMuted;

    private MusicPlayer mp;
    private SoundPlayer sp;

	// Use this for initialization
    void Awake()
    {
        EventDelegate.Add(sfxVolumeSlider.onChange, UpdateSoundValue);
        EventDelegate.Add(musicVolumeSlider.onChange, UpdateMusicValue);
    }

	void Start () 
    {
        // These are fetched before the slider values are set below, because the onChange callbacks
        // added in Awake use them.
        mp = MusicPlayer.Instance;
        sp = SoundPlayer.Instance;

        // The mute keys store 1 for sound on and 0 for muted, so the default of 1 means unmuted on
        // first run. UIControllerGame reads the same key names when resuming.
        isSoundMuted = PlayerPrefs.GetInt(soundMuteKey, 1) != 1;
        isMusicMuted = PlayerPrefs.GetInt(musicMuteKey, 1) != 1;

        sp.MuteSounds(isSoundMuted);
        mp.MuteMusic(isMusicMuted);

        // Defaults are full effects volume and half music volume; each saved value goes to both
        // the slider and the player.
        sp.Volume = sfxVolumeSlider.value = PlayerPrefs.GetFloat(soundValueKey, 1f);
        mp.Volume = musicVolumeSlider.value = PlayerPrefs.GetFloat(musicValueKey, 0.5f);

        UpdateUI();
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void UpdateSoundValue()
    {
        sp.Volume = sfxVolumeSlider.value;
        PlayerPrefs.SetFloat(soundValueKey, sp.Volume);
        PlayerPrefs.Save();
    }

    public void UpdateMusicValue()
    {
        mp.Volume = musicVolumeSlider.value;
        PlayerPrefs.SetFloat(musicValueKey, mp.Volume);
        PlayerPrefs.Save();
    }

    public void MuteSounds()
    {
        isSoundMuted = !isSoundMuted;
        sp.MuteSounds(isSoundMuted);

 
        UpdateUI();

        // Written in the inverted form that Start reads: muted saves 0.
        PlayerPrefs.SetInt(soundMuteKey, isSoundMuted ? 0 : 1);
        PlayerPrefs.Save();
    }

    public void MuteMusic()
    {
        isMusicMuted = !isMusicMuted;
        mp.MuteMusic(isMusicMuted);

        UpdateUI();

        PlayerPrefs.SetInt(musicMuteKey, isMusicMuted ? 0 : 1);
        PlayerPrefs.Save();
    }

    private void UpdateUI()
    {
        if (soundFlag)
        {
            soundFlag.SetActive(!isSoundMuted);
        }

        if (musicFlag)
        {
            musicFlag.SetActive(!isMusicMuted);
        }
    }
}
