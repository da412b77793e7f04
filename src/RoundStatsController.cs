/*
 * Refreshes the in-round and end-of-round score tables every frame from the game's car list. Rows
 * are switched on for the player plus each configured bot, and the row at each index shows the car
 * at the same index in carSettingsList.
 */
using UnityEngine;
using System;

[Serializable]
public class CarRoundStats
{
	public int Kill;

	public int Death;

	public int Reward;

	public int Respawns;
}

public class RoundStatsController : MonoBehaviour {

    public static RoundStatsController Instance;

    public StatItem[] statItems;
    public StatItem[] statResultItems;

    private GameController gc;
    private UIControllerGame uiGame;
    private GameSettings gs;

    public int currentBots = 1;

    void Awake()
    {
        Instance = this;
        UpdateStatsItems();
    }

	// Use this for initialization
	void Start () 
    {
        gc = GameController.Instance;
        uiGame = UIControllerGame.Instance; 
        gs = GameSettings.Instance;
        currentBots = gs.userMapSettings.bots;

        UpdateStatsItems();
	}
	
	// Update is called once per frame
	void Update () 
    {
        UpdateFragStats();
	}

	/// <summary>
	/// Copying each in-game row's default colour to its result row keeps AI rows the same colour in
	/// both tables; carSettingsList must not hold more cars than either array has rows.
	/// </summary>
	private void UpdateFragStats ()
	{
        if (uiGame)
        {
            int index = 0;
            foreach (var i in gc.carSettingsList)
            {
                statResultItems[index].SetDefaultColor(statItems[index].GetDefaultColor());
                statItems[index].UpdateLabels(i);
                statResultItems[index].UpdateLabels(i);

                index++;
            }
        }
	}

    /// <summary>
    /// Activates rows 0 through currentBots inclusive: with currentBots 2, rows 0, 1 and 2 turn on
    /// and the loop returns when index reaches 3. Rows are never turned off here.
    /// </summary>
    private void UpdateStatsItems()
    {
        int index = 0;
        foreach (var i in statItems)
        {
            statItems[index].gameObject.SetActive(true);
            statResultItems[index].gameObject.SetActive(true);

            index++;
            if (index > currentBots)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Hides the row for the last car in carSettingsList, so the list must not be empty.
    /// </summary>
    public void CloseLastStatItem()
    {
        int index = gc.carSettingsList.Count - 1;
        statItems[index].gameObject.SetActive(false);
        statResultItems[index].gameObject.SetActive(false);

    }
}
