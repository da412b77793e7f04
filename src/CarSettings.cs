using System;

public enum VehicleControls
{
    Player = 0,
    AI
}

/// <summary>
/// One car in the round: its name, who drives it and its round stats.
/// </summary>
[Serializable]
public class CarSettings
{
    public string name;
    public VehicleControls controls;
    public CarRoundStats roundStats = new CarRoundStats();
}
