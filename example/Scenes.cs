/*
 * Builds each scene's objects in code, setting every component field the scripts expect. Register
 * maps scene names to builders. The engine collects the scripts added while a builder runs and
 * wakes them only after it returns, so fields assigned after AddComponent are already set when
 * Awake runs. Objects made inactive, such as the menu pages and the stat rows, stay unwoken until
 * something activates them. The start scene builds the settings, the menu pages and their
 * counters; both levels share one builder for the HUD and the round stats.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's scenes as its scene files would hold them, every serialized field set; the art is
/// named blank placeholders.
/// </summary>
public static class Scenes
{
    public static void Register(GameType gameType)
    {
        // The anonymous delegate keeps gameType, so every load of StartScene rebuilds GameSettings
        // with the command-line type.
        Engine.AddScene("StartScene", delegate { BuildStartScene(gameType); });
        // Registration order fixes the scene index sent with OnLevelWasLoaded: StartScene 0,
        // Level_1 1, Level_2 2. Both levels build the same objects.
        Engine.AddScene("Level_1", BuildLevel);
        Engine.AddScene("Level_2", BuildLevel);
    }

    private static void BuildStartScene(GameType gameType)
    {
        GameSettings gs = Add<GameSettings>("GameSettings", null);
        gs.dntDestroyOnLoad = true;
        gs.gameType = gameType;
        gs.userMapSettings = new MapSettings();
        GameMode[] modes = { GameMode.DeathmatchMode, GameMode.CrazyCrushMode, GameMode.FreestyleMode, GameMode.SurvivalMode, GameMode.TimeMode };
        // ConvertAll keeps the modes' order, giving one preset per mode with 10 frags, 5 time, 3
        // bots and 3 respawns.
        gs.defaultMapSettings = Array.ConvertAll(modes, m => new MapSettings() { gameMode = m, frags = 10, time = 5, bots = 3, respawns = 3 });

        LoadingScreen loading = Add<LoadingScreen>("LoadingScreen", null);
        loading.dontDestroy = true;
        // The overlay and its label are children of the LoadingScreen object, so they are
        // destroyed along with it.
        loading.loadingScreen = Make("LoadingOverlay", loading.gameObject);
        loading.loadingLabel = Add<UILabel>("LoadingLabel", loading.loadingScreen);

        Add<AdController>("AdController", null);
        Add<GPlayUI>("GPlayUI", null);
        AddPlayers("menu_music");

        Add<Camera>("Camera", null).transform.position = new Vector3(-6f, 2f, -10f);
        for (int i = 0; i < 4; i++)
        {
            // Markers c0 to c3 sit at x = -6, -2, 2 and 6 (i * 4 - 6), and the camera starts on
            // c0's position.
            Make("c" + i, null).transform.position = new Vector3(i * 4f - 6f, 2f, -10f);
        }

        GameObject ui = Make("Menu", null);
        UIControllerMenu menu = ui.AddComponent<UIControllerMenu>();

        menu.selectCarContainer = Make("SelectCar", ui);
        SelectCarSceneScript selectCar = menu.selectCarContainer.AddComponent<SelectCarSceneScript>();
        selectCar.carPropertiesSprite = Add<UI2DSprite>("CarProperties", menu.selectCarContainer);
        selectCar.carProperties = new Sprite[4];
        for (int i = 0; i < 4; i++)
        {
            selectCar.carProperties[i] = new Sprite() { name = "car_properties_" + i };
        }

        // The mode items follow UIControllerMenu's gameModes order, each with its pointer.
        menu.selectGameModeContainer = Make("SelectMode", ui, false);
        // GetChild(i) below relies on ScrollView creating one child per name, in this array's
        // order.
        string[] modeItems = { "FreestyleMode", "SurvivalMode", "TimeMode", "DeathmatchMode", "CrazyCrushMode" };
        menu.gameModeScrollView = ScrollView("ModeScrollView", menu.selectGameModeContainer, modeItems);
        menu.gameModeScrollViewItems = new Transform[modeItems.Length];
        menu.gameModePointerSprites = new UI2DSprite[modeItems.Length];
        for (int i = 0; i < modeItems.Length; i++)
        {
            menu.gameModeScrollViewItems[i] = menu.gameModeScrollView.transform.GetChild(i);
            menu.gameModePointerSprites[i] = Add<UI2DSprite>(modeItems[i] + "Pointer", menu.gameModeScrollViewItems[i].gameObject);
            // Every pointer starts Invisible; the pointers are made in the same loop, so pointer i
            // belongs to item i.
            menu.gameModePointerSprites[i].centerType = UIBasicSprite.AdvancedType.Invisible;
        }

        GameObject map = menu.selectMapContainer = Make("SelectMap", ui, false);
        menu.gameModeOptionsLabel = Add<UILabel>("OptionsTitle", map);
        menu.mapScrollView = ScrollView("MapScrollView", map, new[] { "Map1", "Map2" });
        menu.mapScrollViewItems = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            Transform item = menu.mapScrollViewItems[i] = menu.mapScrollView.transform.GetChild(i);
            MapItem mapItem = item.gameObject.AddComponent<MapItem>();
            // sceneName matches the names Register gives, so map 0 points at Level_1 and map 1 at
            // Level_2.
            mapItem.mapData = new MapData() { mapName = "MAP " + (i + 1), sceneName = "Level_" + (i + 1), mapPreview = new Sprite() { name = "map_preview_" + (i + 1) } };
            mapItem.mapPreview = Add<UI2DSprite>("Map" + (i + 1) + "Preview", item.gameObject);
            mapItem.mapName = Add<UILabel>("Map" + (i + 1) + "Name", item.gameObject);
        }
        menu.mapShopController = Add<ShopController>("MapShop", map);

        MapCountersManager counters = Add<MapCountersManager>("Counters", ui);
        counters.counters = new Counter[4];
        for (int i = 0; i < 4; i++)
        {
            // The counters are children of the inactive SelectMap page while their manager sits on
            // Menu, so the counters' scripts wake only when that page is shown.
            Counter counter = counters.counters[i] = Add<Counter>("Counter" + i, map);
            counter.titleLabel = Add<UILabel>("Counter" + i + "Title", counter.gameObject);
            counter.descriptionLabel = Add<UILabel>("Counter" + i + "Description", counter.gameObject);
            counter.valueLabel = Add<UILabel>("Counter" + i + "Value", counter.gameObject);
        }
        // Four types serve the four counters. Bots reuses the modes array and so applies to all
        // five modes, and Frags moves by 5 where the others move by 1.
        counters.counterTypes = new[]
        {
            new CounterType() { settingsType = SettingsType.Frags, step = 5, title = "FRAGS", description = "Frags to win", gameModes = new[] { GameMode.DeathmatchMode, GameMode.CrazyCrushMode } },
            new CounterType() { settingsType = SettingsType.Bots, step = 1, title = "BOTS", description = "Cars the game drives", gameModes = modes },
            new CounterType() { settingsType = SettingsType.Time, step = 1, title = "TIME", description = "Minutes a round lasts", gameModes = new[] { GameMode.TimeMode, GameMode.DeathmatchMode } },
            new CounterType() { settingsType = SettingsType.Respawns, step = 1, title = "RESPAWNS", description = "Lives of each car", gameModes = new[] { GameMode.SurvivalMode, GameMode.CrazyCrushMode, GameMode.FreestyleMode } }
        };

        menu.successContainer = Make("SuccessWindow", ui, false);
        menu.failContainer = Make("FailWindow", ui, false);

        GameObject sound = Make("SoundSettings", ui);
        // On the menu, one object is both the holder and the page.
        AddSoundSettings(sound, sound);

        Add<NGUI_QuitOnClick>("Quit", ui);
    }

    private static void BuildLevel()
    {
        // GameController's Awake reads GameSettings.Instance, so the level depends on the
        // GameSettings object made in StartScene still being present.
        Add<GameController>("GameController", null);
        AddPlayers("level_music");

        UIControllerGame hud = Add<UIControllerGame>("HUD", null);
        // Pause starts inactive, so PauseMenu, though active itself, is inactive in the hierarchy
        // until Pause is shown.
        hud.pauseContainer = Make("Pause", hud.gameObject, false);
        hud.pauseMenu = Make("PauseMenu", hud.pauseContainer);
        hud.pauseSettings = Make("PauseSettings", hud.pauseContainer, false);
        hud.pauseControls = Make("PauseControls", hud.pauseContainer, false);
        hud.pauseSounds = Make("PauseSounds", hud.pauseContainer, false);
        // The controller sits on the HUD, so the saved settings apply from the level's start.
        AddSoundSettings(hud.gameObject, hud.pauseSounds);
        hud.statsObject = Make("Stats", hud.gameObject);
        hud.speedLabel = Add<UILabel>("Speed", hud.gameObject);
        hud.joystickCollider = Add<Collider>("Joystick", hud.gameObject);
        hud.endGameContainer = Make("EndGame", hud.gameObject, false);
        hud.victorySprite = Make("Victory", hud.endGameContainer, false);
        hud.defeatSprite = Make("Defeat", hud.endGameContainer, false);
        hud.endGameSound = new AudioClip() { name = "end_game" };

        RoundStatsController stats = Add<RoundStatsController>("RoundStats", null);
        stats.statItems = StatRows("Stat", hud.statsObject);
        stats.statResultItems = StatRows("Result", hud.endGameContainer);

        // The player's car and its driving scripts are not part of this layer: a blank stands in.
        NGUITouchButton touchButton = Add<NGUITouchButton>("TouchButton", hud.gameObject);
        // PlayerCar is a root object, so it is destroyed with the rest of the level on the next
        // load.
        touchButton.target = Make("PlayerCar", null);
        touchButton.methodName = "Accelerate";
    }

    private static void AddPlayers(string music)
    {
        // The clip is assigned after AddComponent yet before MusicPlayer's Awake copies it into
        // its source. This holds only because the builder's scripts wake after the builder
        // returns.
        Add<MusicPlayer>("Music", null).music = new AudioClip() { name = music };
        Add<SoundPlayer>("Sounds", null);
    }

    // The sound settings: the controller on holder, its sliders and flags on page.
    private static void AddSoundSettings(GameObject holder, GameObject page)
    {
        SoundController sound = holder.AddComponent<SoundController>();
        sound.sfxVolumeSlider = Add<UISlider>("SfxSlider", page);
        sound.musicVolumeSlider = Add<UISlider>("MusicSlider", page);
        sound.soundFlag = Make("SoundFlag", page);
        sound.musicFlag = Make("MusicFlag", page);
    }

    private static StatItem[] StatRows(string prefix, GameObject parent)
    {
        // Each table has ten rows, all hidden at first, named prefix0 to prefix9, with their
        // labels beneath each row.
        StatItem[] rows = new StatItem[10];
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i] = Add<StatItem>(prefix + i, parent);
            rows[i].gameObject.SetActive(false);
            rows[i].nameLabel = Add<UILabel>(prefix + i + "Name", rows[i].gameObject);
            rows[i].killsLabel = Add<UILabel>(prefix + i + "Kills", rows[i].gameObject);
            rows[i].deathsLabel = Add<UILabel>(prefix + i + "Deaths", rows[i].gameObject);
            rows[i].rewardLabel = Add<UILabel>(prefix + i + "Reward", rows[i].gameObject);
        }
        return rows;
    }

    // The scroll view's children are its items; its UICenterOnChild sits beside it.
    private static UIScrollView ScrollView(string name, GameObject parent, string[] items)
    {
        UIScrollView scrollView = Add<UIScrollView>(name, parent);
        // UICenterOnChild goes on the scroll view's own object because Recenter finds the view
        // with GetComponent and centres that object's direct children.
        scrollView.centerOnChild = scrollView.gameObject.AddComponent<UICenterOnChild>();
        foreach (string item in items)
        {
            Make(item, scrollView.gameObject);
        }
        return scrollView;
    }

    private static GameObject Make(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // The parent is set before SetActive, so activeInHierarchy already reflects an
            // inactive parent when the load decides which scripts to wake.
            go.transform.parent = parent.transform;
        }
        go.SetActive(active);
        return go;
    }

    private static T Add<T>(string name, GameObject parent) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }
}
