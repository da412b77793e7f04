/*
 * Shows one car's name, kills, deaths and reward in a table row, drawing the player's row in red
 * and AI rows in a default colour.
 */
using UnityEngine;

public class StatItem : MonoBehaviour {

    public UILabel nameLabel;
    public UILabel killsLabel;
    public UILabel deathsLabel;
    public UILabel rewardLabel;

    private Color defaultColor;
    private Color currentColor;

	// Use this for initialization
	void Start ()
    {
        // Start overwrites any colour passed to SetDefaultColor before it runs.
        defaultColor = nameLabel.color;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UpdateLabels (CarSettings carSettings)
	{
        // Any other controls value keeps the colour from the previous call; before the first call
        // that colour is default(Color), transparent black.
        if (carSettings.controls == VehicleControls.Player)
        {
            currentColor = Color.red;
        }
        else if (carSettings.controls == VehicleControls.AI)
        {
            currentColor = defaultColor;
        }

		nameLabel.text = carSettings.name;
		killsLabel.text = carSettings.roundStats.Kill.ToString ();
		deathsLabel.text = carSettings.roundStats.Death.ToString ();
		rewardLabel.text = carSettings.roundStats.Reward.ToString ();

		nameLabel.color = killsLabel.color = deathsLabel.color = rewardLabel.color = currentColor;
	}

    public void SetDefaultColor(Color color)
    {
        defaultColor = color;
    }

    public Color GetDefaultColor()
    {
        return defaultColor;
    }
}
