/*
 * Runs the main menu's car, game mode and map screens, shown one container at a time. Awake builds
 * lookup tables from the inspector arrays and subscribes to both scroll views' centring events.
 * UpdateScrollViewTarget then either highlights the centred game mode's pointer, or tells the shop
 * which map is centred and keeps its MapItem for LoadLevel. ShowSelectMap titles the map screen
 * from the mode stored in GameSettings, which MapCountersManager sets first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIControllerMenu : MonoBehaviour
{
    public static UIControllerMenu Instance;

    public GameObject selectCarContainer;
    public GameObject selectGameModeContainer;
    public GameObject selectMapContainer;

    public GameObject successContainer;
    public GameObject failContainer;

    public UIScrollView gameModeScrollView;
    public Transform[] gameModeScrollViewItems;

    /// <summary>
    /// Keyed by game mode scroll item and filled by position, so item n gets
    /// gameModePointerSprites[n].
    /// </summary>
    private Dictionary<Transform, UI2DSprite> gameModePointersList = new Dictionary<Transform, UI2DSprite>();
    public UI2DSprite[] gameModePointerSprites;

    public UILabel gameModeOptionsLabel;
    public string optionsLabelPostfix = " OPTIONS";
    /// <summary>
    /// Names are paired by position with gameModes, in the order free style, survival, time,
    /// deathmatch, crazy crush.
    /// </summary>
    public string[] gameModeNames = new string[] { "FREE STYLE", "SURVIVAL", "TIME CHALLANGE", "DEATHMATCH", "CRAZY CRUSH" };

    /// <summary>
    /// Maps each map scroll item to its position in mapScrollViewItems, which is the index passed
    /// to the shop controller.
    /// </summary>
    private Dictionary<Transform, int> mapList = new Dictionary<Transform, int>();    
    public UIScrollView mapScrollView;
    public ShopController mapShopController;
    public Transform[] mapScrollViewItems;

    private Dictionary<GameMode, string> gameModeNamesList = new Dictionary<GameMode, string>();
    private GameMode[] gameModes = new GameMode[] 
    {
        GameMode.FreestyleMode,
        GameMode.SurvivalMode,
        GameMode.TimeMode,
        GameMode.DeathmatchMode,
        GameMode.CrazyCrushMode
    };

    private Transform lastTarget;
    private MapItem lastTargetMapItem;

    private GameSettings gs;

    void Awake()
    {
        Instance = this;
        AwakeInit();
    }

    // Use this for initialization
    void Start()
    {
        gs = GameSettings.Instance;
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void AwakeInit()
    {
        int index = 0;
        foreach (var i in gameModeScrollViewItems)
        {
            // gameModePointerSprites needs at least as many entries as gameModeScrollViewItems,
            // and a repeated item makes Add throw.
            gameModePointersList.Add(i, gameModePointerSprites[index]);
            index++;
        }

        index = 0;
        foreach (var i in mapScrollViewItems)
        {
            mapList.Add(i, index);
            index++;
        }

        index = 0;
        // gameModeNames may have at most five entries, the length of gameModes, or indexing
        // gameModes fails.
        foreach (var i in gameModeNames)
        {
            gameModeNamesList.Add(gameModes[index], i);
            index++;
        }

        // The scroll views report the item they centre on, when they start and when released.
        gameModeScrollView.centerOnChild.onCenter += delegate(GameObject centered) { UpdateScrollViewTarget(centered.transform, gameModeScrollView); };
        mapScrollView.centerOnChild.onCenter += delegate(GameObject centered) { UpdateScrollViewTarget(centered.transform, mapScrollView); };
    }

    public void UpdateScrollViewTarget(Transform target, UIScrollView scrollView)
    {
        // A pointer is shown by switching its sprite's centre between Sliced and Invisible, and
        // MarkAsChanged makes NGUI rebuild it. Only the previously highlighted item is cleared
        // before the new one is shown.
        if (scrollView == gameModeScrollView)
        {
            if (gameModePointersList.Count > 0)
            {
                if (lastTarget)
                {
                    gameModePointersList[lastTarget].centerType = UIBasicSprite.AdvancedType.Invisible;
                    gameModePointersList[lastTarget].MarkAsChanged();
                }

                gameModePointersList[target].centerType = UIBasicSprite.AdvancedType.Sliced;
                gameModePointersList[target].MarkAsChanged();
                lastTarget = target;
            }
        }
        else if (scrollView == mapScrollView)
        {
            // target must be one of mapScrollViewItems, or the lookup throws.
            mapShopController.ItemByIndex(mapList[target]);
            lastTargetMapItem = target.GetComponent<MapItem>();
        }
    }

    public void SlideLeft(UIScrollView scrollView)
    {
        // A horizontal drag amount of 0 is the left end of the scroll range; SlideRight uses 1 for
        // the right end.
        scrollView.SetDragAmount(0f, 0f, false);
        scrollView.Press(false);
        scrollView.ResetPosition();
    }

    public void SlideRight(UIScrollView scrollView)
    {
        scrollView.SetDragAmount(1f, 0f, false);
        scrollView.Press(false);
        scrollView.ResetPosition();
    }

    public void ShowSelectCar()
    {
        selectCarContainer.SetActive(true);
        selectGameModeContainer.SetActive(false);
    }

    public void ShowSelectMode()
    {
        selectGameModeContainer.SetActive(true);
        selectCarContainer.SetActive(false);
        selectMapContainer.SetActive(false);
    }

    public void ShowSelectMap()
    {
        selectMapContainer.SetActive(true);
        selectGameModeContainer.SetActive(false);

        UpdateTitleLabel();
    }

    /// <summary>
    /// lastTargetMapItem is null until a map has been centred, so LoadLevel must not run before
    /// that.
    /// </summary>
    public void LoadLevel()
    {
        StartCoroutine(LoadNewLevel(lastTargetMapItem.mapData.sceneName));
    }

    private IEnumerator LoadNewLevel(string levelName)
    {
        // Same loader as in UIControllerGame: only when a LoadingScreen exists does it animate the
        // label and wait for the load.
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        if (LoadingScreen.Instance)
        {
            StartCoroutine(LoadingScreen.Instance.LabelUpdate());
            yield return async;
        }
    }

    private void UpdateTitleLabel()
    {
        gameModeOptionsLabel.text = GetTitle() + optionsLabelPostfix;
    }

    private string GetTitle()
    {
        // Throws for a mode with no name in gameModes, such as TrainingMode; gs is assigned in
        // Start, so this needs Start to have run.
        return gameModeNamesList[gs.userMapSettings.gameMode];
    }
    
    public void ShowFailWindow()
    {
        failContainer.SetActive(true);
    }
    
    public void ShowSuccessWindow()
    {
        successContainer.SetActive(true);
    }

    public void CloseHelpWindows ()
    {
        failContainer.SetActive (false);
        successContainer.SetActive(false);
    }

    public void ShowLeaderboard()
    {
        // Does nothing when no GPlayUI instance is present.
        if (GPlayUI.Instance)
        {
            GPlayUI.Instance.ShowLeaderboardUI();
        }
    }
}
