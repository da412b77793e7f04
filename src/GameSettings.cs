/*
 * Holds the session's game settings and the player's lifetime statistics in one scene object
 * reachable through Instance. On Awake it registers itself, indexes defaultMapSettings by game
 * mode, and reads all five stored totals from PlayerPrefs, so other scripts see saved values from
 * their Start onward. Each Increase method changes a field and writes it back with an immediate
 * PlayerPrefs.Save. SetGameMode replaces userMapSettings with the default entry for the chosen
 * mode. With dntDestroyOnLoad set, the first instance survives scene loads and any later copy
 * destroys its own GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public enum GameMode
{
    DeathmatchMode = 0,
    CrazyCrushMode,
    FreestyleMode,
    SurvivalMode,
    TimeMode,
    TrainingMode
}

public enum GameType
{
    Local = 0,
    PhotonNet
}

public enum ControlsType
{
    Joystick = 0,
    Buttons
}

public enum GameQuality
{
    Low = 0,
    Medium,
    High
}

public enum SettingsType
{
	Frags = 0,
	Bots,
	Time,
	Respawns
}

/// <summary>
/// Per-mode match limits: the Range attributes bound the inspector sliders, and each Vector2 holds
/// the same bounds as x = min, y = max.
/// </summary>
[Serializable]
public class MapSettings
{
    public GameMode gameMode;

	[Range(0, 999)]
	public int frags;

	[Range(0, 60)]
	public int time;

	[Range(1, 9)]
	public int bots = 1;

	[Range(0, 99)]
	public int respawns = 1;

	public Vector2 fragsLimits = new Vector2(0, 999);

	public Vector2 timeLimits = new Vector2(0, 60);

	public Vector2 botsLimits = new Vector2(1, 9);

	public Vector2 respawnsLimits = new Vector2(0, 99);
}

public class GameSettings : MonoBehaviour
{
    public static GameSettings Instance;

    public bool dntDestroyOnLoad = false;
    public GameType gameType;

    public ControlsType controlsType;
	
    public int userSelectedCar;
    public MapSettings userMapSettings;
    public MapSettings[] defaultMapSettings;

    /// <summary>
    /// Filled once in Awake from defaultMapSettings and keyed on GameMode, so two entries with the
    /// same gameMode make Add throw.
    /// </summary>
    private SortedDictionary<GameMode, MapSettings> gameModeSettingsList = new SortedDictionary<GameMode, MapSettings>();

    public string totalUserFragsKey = "TotalUserFrags";

    public string totalUserDeathsKey = "TotalUserDeaths";

    public string totalUserCashKey = "TotalUserCash";

    public string totalUserPlayTimeKey = "TotalUserPlayTime";

    public string userCashKey = "UserCash";

    public int totalUserFrags;

    public int totalUserDeaths;

    public int totalUserCash;

    public float totalUserPlayTime;

    public int userCash;

    public int cashPerKill = 100;

    /// <summary>
    /// The pause and end-game screens set timeScale to 0, so resetting it after each scene load
    /// means a level reloaded from those screens does not start frozen.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (Time.timeScale != 1f)
        {
            Time.timeScale = 1f;
        }
    }

    // Use this for initialization
    void Awake()
    {
        AwakeInit();
    }

    // Use this for initialization
    void Start()
    {
        StartInit();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void AwakeInit()
    {
        CreateInstance();
        FillGameModeSettingsList();

        LoadTotalUserPlayTime();
        LoadTotalUserFrags();
        LoadTotalUserDeaths();
        LoadTotalUserCash();
        LoadUserCash();
    }

    private void StartInit()
    {
        
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so a duplicate still runs the rest of
    /// AwakeInit; without dntDestroyOnLoad, every new instance simply takes over Instance.
    /// </summary>
    private void CreateInstance()
    {
        if (dntDestroyOnLoad)
        {
            DontDestroyOnLoad(transform.gameObject);

            if (Instance != null) //if an instance already exists
            {
                Destroy(transform.gameObject);
            }
            else 
            {
                Instance = this;
            }
        }
        else 
        {
            Instance = this;
        }
    } 
	
    private void FillGameModeSettingsList()
    {
        foreach (var i in defaultMapSettings)
        {
            gameModeSettingsList.Add(i.gameMode, i);
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException when defaultMapSettings has no entry for gm.
    /// </summary>
    private MapSettings GetGameModeDefaultSettings(GameMode gm)
    {
        return gameModeSettingsList[gm];
    }

    #region User

    public void SetUserCar(int newIndex)
    {
        userSelectedCar = newIndex;
    }

    /// <summary>
    /// The career total grows by the same value as the cash held.
    /// </summary>
    public void IncreaseUserCash(int value)
    {
        // Both values are saved at once: with userCash 300 and totalUserCash 1000,
        // IncreaseUserCash(100) stores 400 and 1100.
        userCash += value;

        SaveUserCash();
        IncreaseTotalUserCash(value);
    }

    /// <summary>
    /// Re-reads the saved value, dropping any change to userCash that SaveUserCash has not yet
    /// written.
    /// </summary>
    public void ResetUserCash()
    {
        userCash = PlayerPrefs.GetInt(userCashKey, 0);
    }

    public void SaveUserCash()
    {
        PlayerPrefs.SetInt(userCashKey, userCash);
        PlayerPrefs.Save();
    }

    private void LoadUserCash()
    {
        userCash = PlayerPrefs.GetInt(userCashKey, 0);
    }
#endregion

    #region UserSettings

    /// <summary>
    /// userMapSettings becomes the same MapSettings object as the default entry, not a copy, so
    /// later edits to userMapSettings also change that mode's default for the rest of the session.
    /// </summary>
    public void SetGameMode(GameMode newGameMode)
    {
        userMapSettings = GetGameModeDefaultSettings(newGameMode);
    }

    #endregion

    #region Progress
    public void ShowLeaderboard()
    {
        if (GPlayUI.Instance)
        {
            GPlayUI.Instance.ShowLeaderboardUI();
        }
    }

    public void SaveProgress()
    {
        if (GPlayUI.Instance)
        {
            GPlayUI.Instance.SaveProgrees();
        }
    }

    private void LoadTotalUserFrags()
    {
        totalUserFrags = PlayerPrefs.GetInt(totalUserFragsKey, 0);
    }

    /// <summary>
    /// Saved straight away, so the stored total matches the field even if the game closes
    /// mid-round.
    /// </summary>
    public void IncreaseTotalUserFrags()
    {
        totalUserFrags++;

        PlayerPrefs.SetInt(totalUserFragsKey, totalUserFrags);
        PlayerPrefs.Save();
    }

    private void LoadTotalUserCash()
    {
        totalUserCash = PlayerPrefs.GetInt(totalUserCashKey, 0);
    }

    public void IncreaseTotalUserDeaths()
    {
        totalUserDeaths++;

        PlayerPrefs.SetInt(totalUserDeathsKey, totalUserDeaths);
        PlayerPrefs.Save();
    }

    private void LoadTotalUserDeaths()
    {
        totalUserDeaths = PlayerPrefs.GetInt(totalUserDeathsKey, 0);
    }

    public void IncreaseTotalUserCash(int value)
    {
        totalUserCash += value;

        PlayerPrefs.SetInt(totalUserCashKey, totalUserCash);
        PlayerPrefs.Save();
    }

    private void LoadTotalUserPlayTime()
    {
        totalUserPlayTime = PlayerPrefs.GetFloat(totalUserPlayTimeKey, 0f);
    }

    /// <summary>
    /// value is added as given, so 95.5 on a stored 1000 saves 1095.5.
    /// </summary>
    public void IncreaseTotalUserPlayTime(float value)
    {
        totalUserPlayTime += value;

        PlayerPrefs.SetFloat(totalUserPlayTimeKey, totalUserPlayTime);
        PlayerPrefs.Save();
    }
    #endregion

}
