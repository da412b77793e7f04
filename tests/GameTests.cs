using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        File.Delete(PlayerPrefs.path);
        Engine.Reset();
    }

    private static GameSettings NewGameSettings()
    {
        Engine.AddScene("Settings", () => new GameObject("GameSettings").AddComponent<GameSettings>().defaultMapSettings = new MapSettings[0]);
        Application.LoadLevel("Settings");
        return GameSettings.Instance;
    }

    [Fact]
    public void CareerTotalsAndCashPersist()
    {
        GameSettings gs = NewGameSettings();
        gs.IncreaseTotalUserFrags();
        gs.IncreaseUserCash(300);

        Engine.Reset();
        gs = NewGameSettings();

        Assert.Equal(1, gs.totalUserFrags);
        Assert.Equal(300, gs.userCash);
        Assert.Equal(300, gs.totalUserCash);
    }
}
