/*
 * Sets up the menu's counter widgets when the player picks a game mode. Each Set...Mode method
 * reactivates all counters, stores the mode's defaults in GameSettings, and assigns each counter
 * type listed for that mode to the next counter in order. It then hides the leftover counters and
 * opens the map selection screen. The GameSettings and UIControllerMenu instances are cached in
 * Start, so these methods need Start to have run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class CounterType
{
    public SettingsType settingsType;
    public int step;
    public GameMode[] gameModes;
    public string title;
    public string description;

    /// <summary>
    /// Linear scan of gameModes; an empty array matches no mode.
    /// </summary>
    public bool Contains(GameMode searchMode)
    {
        foreach (var i in gameModes)
        {
            if (i == searchMode)
            {
                return true;
            }
        }
        
        return false;
    }
}

public class MapCountersManager : MonoBehaviour 
{

    public Counter[] counters;

    public CounterType[] counterTypes;

    private GameSettings gs;
    private UIControllerMenu ui;

    private List<CounterType> helpList = new List<CounterType>();

	// Use this for initialization
	void Start () 
    {
        gs = GameSettings.Instance;
        ui = UIControllerMenu.Instance;
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void SetDeathmatchMode()
    {
        ResetCounters();

        // SetGameMode must run before ShowSelectMap, which builds its title from
        // gs.userMapSettings.
        gs.SetGameMode(GameMode.DeathmatchMode);
        SetCounters(GameMode.DeathmatchMode);

        ui.ShowSelectMap();
    }

    public void SetCrazyCrushMode()
    {
        ResetCounters();

        gs.SetGameMode(GameMode.CrazyCrushMode);
        SetCounters(GameMode.CrazyCrushMode);

        ui.ShowSelectMap();
    }

    public void SetFreestyleMode()
    {
        ResetCounters();

        gs.SetGameMode(GameMode.FreestyleMode);
        SetCounters(GameMode.FreestyleMode);

        ui.ShowSelectMap();
    }

    public void SetSurvivalMode()
    {
        ResetCounters();

        gs.SetGameMode(GameMode.SurvivalMode);
        SetCounters(GameMode.SurvivalMode);

        ui.ShowSelectMap();
    }

    public void SetTimeMode()
    {
        ResetCounters();

        gs.SetGameMode(GameMode.TimeMode);
        SetCounters(GameMode.TimeMode);

        ui.ShowSelectMap();
    }

    private void FillHelpList()
    {
        foreach (var i in counterTypes)
        {
            helpList.Add(i);
        }
    }

    private void ResetCounters()
    {
        foreach (var i in counters)
        {
            i.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The first pass fills counters in counterTypes order and empties helpList; each later loop
    /// hides one leftover counter. With 4 counters and 2 matching types, counters 0 and 1 are
    /// filled, then counters 2 and 3 are hidden. The number of matching types must not exceed
    /// counters.Length, since index is not bounded inside the foreach.
    /// </summary>
    private void SetCounters(GameMode gameMode)
    {
        FillHelpList();
        int index = 0;

        while (index < counters.Length)
        {
            foreach (var i in helpList.ToArray())
            {
                if (i.Contains(gameMode))
                {
                    counters[index++].UpdateCounter(i);
                }

                helpList.Remove(i);
            }
            if (helpList.Count == 0 && index != counters.Length)
            {
                counters[index++].gameObject.SetActive(false);
            }
        }
    }
}
