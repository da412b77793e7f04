/*
 * Runs the in-game HUD: the speed readout, the stats panel, the pause menu with its nested
 * settings, controls and sounds panels, and the end-of-round screen. Pausing and the end screen
 * both freeze play with Time.timeScale 0, disable the joystick collider and mute audio. Resuming
 * from pause undoes these. After the end screen, time is restored only when a reload makes
 * GameSettings reset timeScale on level load.
 */
using UnityEngine;
using System.Collections;

public class UIControllerGame : MonoBehaviour
{
    public static UIControllerGame Instance;

	public GameObject pauseContainer;
	public GameObject pauseMenu;
	public GameObject pauseSettings;
	public GameObject pauseControls;
	public GameObject pauseSounds;
	public GameObject statsObject;
	
	public UILabel speedLabel;

	public Collider joystickCollider;

	public GameObject endGameContainer;
	public GameObject victorySprite;
	public GameObject defeatSprite;

    public AudioClip endGameSound;
	
	private GameController gc;
	private bool endGameShowed = false;

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start()
	{
		gc = GameController.Instance;
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void ToggleStats ()
	{
		statsObject.SetActive (!statsObject.activeSelf);
	}

	public void UpdateSpeedLabel (float value)
	{
		if (speedLabel)
		{
			// The cast truncates toward zero, so 87.9 shows as 87.
			speedLabel.text = ((int)value).ToString ();
		}
	}

	public void TogglePauseGame ()
	{
		pauseContainer.SetActive (!pauseContainer.activeSelf);
		if (pauseContainer.activeSelf)
		{
            if (AdController.Instance)
            {
                AdController.Instance.LoadBanner();
            }

			joystickCollider.enabled = false;
			Time.timeScale = 0f;
            MusicPlayer.Instance.MuteMusic(true);
            SoundPlayer.Instance.MuteSounds(true);
		}
		else
		{
            if (AdController.Instance)
            {
                AdController.Instance.HideBanner();
            }

			joystickCollider.enabled = true;
			Time.timeScale = 1f;
            // Resuming keeps the mute settings saved by SoundController (1 is unmuted).
            MusicPlayer.Instance.MuteMusic(PlayerPrefs.GetInt("MusicMute", 1) != 1);
            SoundPlayer.Instance.MuteSounds(PlayerPrefs.GetInt("SoundMute", 1) != 1);

			// Closing every sub-panel and reopening the main menu makes the next pause start at
			// the top level.
			if (pauseSettings.activeSelf) pauseSettings.SetActive (false);
			if (pauseControls.activeSelf) pauseControls.SetActive (false);
            if (pauseSounds.activeSelf) pauseSounds.SetActive(false);
			if (!pauseMenu.activeSelf) pauseMenu.SetActive (true);
		}
	}

	/// <summary>
	/// Each toggle flips both panels, so it swaps them only while exactly one of the pair is
	/// active: from the main menu, ToggleSettingsMenu hides pauseMenu and shows pauseSettings, and
	/// a second call reverses it.
	/// </summary>
	public void ToggleSettingsMenu ()
	{
		pauseMenu.SetActive (!pauseMenu.activeSelf);
		pauseSettings.SetActive (!pauseSettings.activeSelf);
	}

	public void ToggleControlsMenu ()
	{
		pauseSettings.SetActive (!pauseSettings.activeSelf);
		pauseControls.SetActive (!pauseControls.activeSelf);
	}

    public void ToggleSoundsMenu()
    {
        pauseSettings.SetActive(!pauseSettings.activeSelf);
        pauseSounds.SetActive(!pauseSounds.activeSelf);
    }

	public void ReloadLevel ()
    {
        StartCoroutine(LoadNewLevel(Application.loadedLevelName));
	}

    private IEnumerator LoadNewLevel(string levelName)
    {
        // The loading label's WaitForSeconds runs on scaled time, so after a pause with timeScale
        // 0 its dots stay still until GameSettings sets timeScale back to 1 on level load.
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        if (LoadingScreen.Instance)
        {
            StartCoroutine(LoadingScreen.Instance.LabelUpdate());
            yield return async;
        }
    }

	public void ShowEndGameMenu (EndGameStatus status)
	{
		// endGameShowed makes the reward, play-time and save steps run only once per scene, even
		// if this is called again.
		if (!endGameShowed)
		{
            if (AdController.Instance)
            {
                AdController.Instance.LoadBanner();
                AdController.Instance.LoadInterestitial();
            }
			endGameShowed = true;

			gc.ApplyRoundPlayerReward();
			gc.IncreasePlayerTotalPlayTime();

			if (GameSettings.Instance)
			{
				GameSettings.Instance.SaveProgress();
			}

			Time.timeScale = 0f;
			joystickCollider.enabled = false;

			// Any status other than Win or Loose shows neither sprite.
			if (status == EndGameStatus.Win)
			{
				victorySprite.SetActive (true);
			}
			else if (status == EndGameStatus.Loose)
			{
				defeatSprite.SetActive (true);
			}

			endGameContainer.SetActive (true);

			SoundPlayer.Instance.CleanSources (); 
			MusicPlayer.Instance.MuteMusic (true);
			SoundPlayer.Instance.PlayLoopSound (endGameSound, 0f, string.Empty);
            SoundPlayer.Instance.Volume = 0.5f;
		}
	}
}
