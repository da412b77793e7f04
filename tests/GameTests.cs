/*
 * Plays the game end to end through its own command interpreter and checks the state that results.
 * Each test gets a prefs path with no file behind it and an empty room list. StartGame resets the
 * engine, registers the scenes for a game type, loads StartScene and runs one frame, and Run then
 * feeds text commands to Program.Execute and returns everything they wrote. Results are read back
 * from objects found by name, from GameSettings and from PlayerPrefs. Parallel runs are off
 * because the tests change shared static state: the prefs path, the room list, Console.Out and the
 * engine.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game through the host's scenes, with a prefs file of its own, and plays it
/// with the host's commands.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        // GetTempFileName creates an empty file under a unique name; deleting it keeps the name
        // but leaves no file, so the prefs loader finds nothing to read and keys fall back to
        // their defaults.
        File.Delete(PlayerPrefs.path);
        // The room list is static, so rooms added by an earlier test would otherwise change which
        // room the online tests join.
        PhotonNetwork.rooms.Clear();
    }

    /// <summary>
    /// A second call within one test stands for a restart: the prefs path set in the constructor
    /// stays the same, so values saved there can be read back.
    /// </summary>
    private static void StartGame(GameType gameType = GameType.Local)
    {
        Engine.Reset();
        Scenes.Register(gameType);
        Application.LoadLevel("StartScene");
        Engine.RunFrame();
    }

    /// <summary>
    /// Forty-five frames are enough for the level to load: the loading label still shows at 25
    /// frames, and ChoosingAMapLoadsIt finds its level loaded at 45.
    /// </summary>
    private static void PlayLevel()
    {
        StartGame();
        Run("call Menu ShowSelectMode", "call Counters SetDeathmatchMode", "call Menu LoadLevel", "frames 45");
    }

    // Returns what the commands showed and logged.
    private static string Run(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        foreach (string command in commands)
        {
            // A command's console writes, such as Debug.Log output, and its returned text land in
            // the same writer, in the order they happen.
            output.Write(Program.Execute(command));
        }
        Console.SetOut(console);
        return output.ToString();
    }

    private static T Find<T>(string name) where T : Component
    {
        // GameObject.Find skips inactive objects, so a hidden object gives null here and
        // GetComponent then throws; tests that expect an object to be absent call GameObject.Find
        // directly.
        return GameObject.Find(name).GetComponent<T>();
    }

    [Fact]
    public void CareerTotalsAndCashPersist()
    {
        StartGame();
        // Frags and cash change in the first session only; the checks after the second StartGame
        // show that the totals and both cash figures survived the restart.
        Run("call GameSettings IncreaseTotalUserFrags", "call GameSettings IncreaseUserCash 300");

        StartGame();
        Assert.Equal(1, GameSettings.Instance.totalUserFrags);
        Assert.Equal(300, GameSettings.Instance.userCash);
        Assert.Equal(300, GameSettings.Instance.totalUserCash);
    }

    [Fact]
    public void ChoosingACarMovesTheCameraAndKeepsTheChoice()
    {
        StartGame();
        // BtnRight moves from car 0 to car 1; the 40 frames give the camera time to reach x = -2,
        // which is checked to two decimal places.
        Run("call SelectCar BtnRight", "frames 40", "call SelectCar BtnPlay");

        Assert.Equal(1, GameSettings.Instance.userSelectedCar);
        Assert.Equal("car_properties_1", Find<UI2DSprite>("CarProperties").sprite2D.name);
        Assert.Equal(-2f, Camera.main.transform.position.x, 2);
        Assert.Equal(1, PlayerPrefs.GetInt("currentCar"));
    }

    [Fact]
    public void CarChoiceWrapsBothWays()
    {
        StartGame();
        // Going left from car 0 lands on 3 and going right from 3 lands on 0, so the choice wraps
        // around the range 0 to 3.
        Run("call SelectCar BtnLeft");
        Assert.Equal(3, GameSettings.Instance.userSelectedCar);

        Run("call SelectCar BtnRight");
        Assert.Equal(0, GameSettings.Instance.userSelectedCar);
        Assert.Equal("car_properties_0", Find<UI2DSprite>("CarProperties").sprite2D.name);
    }

    [Fact]
    public void OnlinePlayJoinsAnOpenRoom()
    {
        PhotonNetwork.rooms.Add(new RoomInfo() { name = "0", playerCount = 3 });
        StartGame(GameType.PhotonNet);
        string log = Run("call SelectCar BtnPlay");

        Assert.Equal(4, PhotonNetwork.rooms[0].playerCount);
        Assert.Contains("OnJoinedRoom", log);
    }

    // With room "1" alone listed, room "0" has closed: the count names a room that still exists.
    [Theory]
    [InlineData("0", "1")]
    [InlineData("1", "2")]
    public void AFullRoomMakesPlayCreateOne(string fullRoom, string newRoom)
    {
        PhotonNetwork.rooms.Add(new RoomInfo() { name = fullRoom, playerCount = 10 });
        StartGame(GameType.PhotonNet);
        Run("call SelectCar BtnPlay");

        Assert.Equal(newRoom, PhotonNetwork.rooms[1].name);
        Assert.Equal("Level_1", Application.loadedLevelName);
    }

    [Fact]
    public void ChoosingAGameModeSetsItsCountersAndTitle()
    {
        StartGame();
        Run("call Menu ShowSelectMode", "call Counters SetCrazyCrushMode");

        Assert.Equal("CRAZY CRUSH OPTIONS", Find<UILabel>("OptionsTitle").text);
        Assert.Equal(GameMode.CrazyCrushMode, GameSettings.Instance.userMapSettings.gameMode);
        // Counter titles 0 to 2 are read in order; Counter3 is inactive or missing in this mode,
        // since GameObject.Find returns null for both.
        Assert.Equal(new[] { "FRAGS", "BOTS", "RESPAWNS" }, new[] { 0, 1, 2 }.Select(i => Find<UILabel>("Counter" + i + "Title").text));
        Assert.Null(GameObject.Find("Counter3"));
    }

    [Fact]
    public void ACounterSetsItsOption()
    {
        StartGame();
        Run("call Menu ShowSelectMode", "call Counters SetDeathmatchMode", "call Counter0 Increase");

        Assert.Equal(15, GameSettings.Instance.userMapSettings.frags);
        Assert.Equal("15", Find<UILabel>("Counter0Value").text);
    }

    [Fact]
    public void ACounterStopsAtItsLimits()
    {
        StartGame();
        Run("call Menu ShowSelectMode", "call Counters SetDeathmatchMode");

        // Three decreases stop at 1, and nine increases from there stop at 9 where they would
        // reach 10 without a limit, so bots stays within 1 to 9.
        Run(Enumerable.Repeat("call Counter1 Decrease", 3).ToArray());
        Assert.Equal(1, GameSettings.Instance.userMapSettings.bots);

        Run(Enumerable.Repeat("call Counter1 Increase", 9).ToArray());
        Assert.Equal(9, GameSettings.Instance.userMapSettings.bots);
        Assert.Equal("9", Find<UILabel>("Counter1Value").text);
    }

    [Fact]
    public void MenuScreensModePointerSlidesAndHelpWindows()
    {
        StartGame();
        Run("call Menu ShowSelectMode");
        Assert.Null(GameObject.Find("SelectCar"));
        // Only the pointer of the mode in view is drawn as Sliced; sliding right moves that to
        // Crazy Crush and makes the Freestyle pointer Invisible.
        Assert.Equal(UIBasicSprite.AdvancedType.Sliced, Find<UI2DSprite>("FreestyleModePointer").centerType);

        Run("call Menu SlideRight ModeScrollView");
        Assert.Equal(UIBasicSprite.AdvancedType.Invisible, Find<UI2DSprite>("FreestyleModePointer").centerType);
        Assert.Equal(UIBasicSprite.AdvancedType.Sliced, Find<UI2DSprite>("CrazyCrushModePointer").centerType);

        Run("call Menu SlideLeft ModeScrollView", "call Menu ShowFailWindow", "call Menu ShowSuccessWindow");
        Assert.Equal(UIBasicSprite.AdvancedType.Sliced, Find<UI2DSprite>("FreestyleModePointer").centerType);
        Assert.NotNull(GameObject.Find("FailWindow"));
        Assert.NotNull(GameObject.Find("SuccessWindow"));

        Run("call Menu CloseHelpWindows", "call Menu ShowSelectCar");
        Assert.Null(GameObject.Find("FailWindow"));
        Assert.Null(GameObject.Find("SuccessWindow"));
        Assert.Null(GameObject.Find("SelectMode"));
        Assert.NotNull(GameObject.Find("SelectCar"));
    }

    [Fact]
    public void ChoosingAMapLoadsIt()
    {
        StartGame();
        Run("call Menu ShowSelectMode", "call Counters SetDeathmatchMode", "call Menu SlideRight MapScrollView");
        Assert.Equal("MAP 2", Find<UILabel>("Map2Name").text);
        Assert.Equal("map_preview_2", Find<UI2DSprite>("Map2Preview").sprite2D.name);
        Assert.Equal(1, Find<ShopController>("MapShop").currentItemIndex);

        Run("call Menu LoadLevel", "frames 45");
        Assert.Equal("Level_2", Application.loadedLevelName);
    }

    [Fact]
    public void TheLoadingScreenShowsWhileALevelLoads()
    {
        StartGame();
        // At 25 frames the loading screen still shows; by 50 frames the overlay is gone and
        // Level_1 is loaded.
        Run("call Menu ShowSelectMode", "call Counters SetDeathmatchMode", "call Menu LoadLevel", "frames 25");
        Assert.Equal("Loading.", Find<UILabel>("LoadingLabel").text);

        Run("frames 25");
        Assert.Null(GameObject.Find("LoadingOverlay"));
        Assert.Equal("Level_1", Application.loadedLevelName);
    }

    [Fact]
    public void SoundSettingsApplyAndPersist()
    {
        StartGame();
        Run("call SoundSettings MuteSounds");
        // The slider value is set directly rather than through a command, and the change must
        // reach the music player's volume.
        Find<UISlider>("MusicSlider").value = 0.2f;
        Assert.Null(GameObject.Find("SoundFlag"));
        Assert.Equal(0.2f, MusicPlayer.Instance.Volume);

        StartGame();
        Assert.True(Find<SoundController>("SoundSettings").isSoundMuted);
        Assert.Equal(0.2f, MusicPlayer.Instance.Volume);
    }

    [Fact]
    public void PauseMenusFreezeTheGameAndResetOnResume()
    {
        PlayLevel();
        // Pause, then open settings and its sounds page; pausing stops time, disables the joystick
        // collider, mutes music and logs a banner.
        string log = Run("call HUD TogglePauseGame", "call HUD ToggleSettingsMenu", "call HUD ToggleSoundsMenu");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Find<Collider>("Joystick").enabled);
        Assert.True(MusicPlayer.Instance.GetComponent<AudioSource>().mute);
        Assert.NotNull(GameObject.Find("PauseSounds"));
        Assert.Contains("banner shown", log);

        // Music muted on the sounds page stays muted when play resumes.
        Run("call HUD MuteMusic", "call HUD TogglePauseGame");
        Assert.True(MusicPlayer.Instance.GetComponent<AudioSource>().mute);

        // Pausing again after resuming opens the first pause page, not the sounds page that was
        // open before.
        Run("call HUD TogglePauseGame");
        Assert.NotNull(GameObject.Find("PauseMenu"));
        Assert.Null(GameObject.Find("PauseSounds"));
    }

    [Fact]
    public void HudShowsSpeedTogglesStatsAndSendsWhileTouched()
    {
        PlayLevel();
        // 87.6 must show as 87, so the speed is cut, not rounded; ToggleStats hides the stats
        // panel.
        Run("call HUD UpdateSpeedLabel 87.6", "call HUD ToggleStats");
        Assert.Equal("87", Find<UILabel>("Speed").text);
        Assert.Null(GameObject.Find("Stats"));

        string log = Run("press TouchButton true", "frames 3", "press TouchButton false", "frames 3");
        // Splitting on the message and subtracting one counts its occurrences: four Accelerate
        // sends found no receiver over the two three-frame runs.
        Assert.Equal(4, log.Split("SendMessage Accelerate has no receiver!").Length - 1);
    }

    [Fact]
    public void StatsRowsAreBotsPlusOneWithThePlayerInRed()
    {
        StartGame();
        // One Increase on Counter1 gives four bots, so the table has rows Stat0 to Stat4, four
        // bots plus the player, and no Stat5.
        Run("call Menu ShowSelectMode", "call Counters SetDeathmatchMode", "call Counter1 Increase", "call Menu LoadLevel", "frames 45");
        // Kills are set straight on bot 4's round stats, and one more frame lets the table show
        // them.
        GameController.Instance.carSettingsList[4].roundStats.Kill = 2;
        Run("frames 1");

        Assert.NotNull(GameObject.Find("Stat4"));
        Assert.Null(GameObject.Find("Stat5"));
        Assert.Equal("Bot 4", Find<UILabel>("Stat4Name").text);
        Assert.Equal("2", Find<UILabel>("Stat4Kills").text);
        Assert.Equal(Color.red, Find<UILabel>("Stat0Name").color);
        Assert.NotEqual(Color.red, Find<UILabel>("Stat4Name").color);
    }

    [Fact]
    public void TheEndOfARoundPaysAndReloads()
    {
        PlayLevel();
        GameController.Instance.carSettingsList[0].roundStats.Reward = 300;
        // Winning pays the 300 reward into cash, adds play time, shows the Victory screen, stops
        // time and saves progress.
        string log = Run("call HUD ShowEndGameMenu Win");
        Assert.Equal(300, GameSettings.Instance.userCash);
        Assert.True(GameSettings.Instance.totalUserPlayTime > 0f);
        Assert.NotNull(GameObject.Find("Victory"));
        Assert.Equal("Player", Find<UILabel>("Result0Name").text);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("progress saved", log);

        Run("call HUD ReloadLevel", "frames 45");
        Assert.Equal("Level_1", Application.loadedLevelName);
        Assert.Null(GameObject.Find("EndGame"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheEndScreenPaysOnce()
    {
        PlayLevel();
        GameController.Instance.carSettingsList[0].roundStats.Reward = 300;
        // The first end screen counts: a later Win neither pays again nor replaces Defeat with
        // Victory.
        Run("call HUD ShowEndGameMenu Loose", "call HUD ShowEndGameMenu Win");

        Assert.Equal(300, GameSettings.Instance.userCash);
        Assert.NotNull(GameObject.Find("Defeat"));
        Assert.Null(GameObject.Find("Victory"));
    }

    [Fact]
    public void TheLeaderboardOpens()
    {
        StartGame();
        Assert.Contains("GPlayUI: leaderboard shown", Run("call Menu ShowLeaderboard"));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        StartGame();
        Run("click Quit");
        Assert.True(Engine.quitRequested);
    }
}
