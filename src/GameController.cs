using UnityEngine;
using System.Collections.Generic;

public enum EndGameStatus
{
    Win = 0,
    Loose
}

/// <summary>
/// Holds the cars of the round, the player's first and one AI car per bot in the match settings,
/// and hands the player's results to GameSettings.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Instance;

    public List<CarSettings> carSettingsList = new List<CarSettings>();

    public string playerCarName = "Player";
    public string botCarName = "Bot ";

    void Awake()
    {
        Instance = this;
        AwakeInit();
    }

    private void AwakeInit()
    {
        carSettingsList.Add(new CarSettings() { name = playerCarName, controls = VehicleControls.Player });

        for (int i = 1; i <= GameSettings.Instance.userMapSettings.bots; i++)
        {
            carSettingsList.Add(new CarSettings() { name = botCarName + i, controls = VehicleControls.AI });
        }
    }

    public void ApplyRoundPlayerReward()
    {
        GameSettings.Instance.IncreaseUserCash(carSettingsList[0].roundStats.Reward);
    }

    public void IncreasePlayerTotalPlayTime()
    {
        GameSettings.Instance.IncreaseTotalUserPlayTime(Time.timeSinceLevelLoad);
    }
}
