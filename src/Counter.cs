/*
 * Shows one match setting from GameSettings.Instance.userMapSettings and steps it up or down.
 * UpdateCounter must run first, since the counter type it sets picks the setting, the step and the
 * label texts. Every change is clamped, written straight into the shared settings and then shown
 * on the value label.
 */
using UnityEngine;

/// <summary>
/// One option counter on the map screen: shows a setting of the current match and moves it by the
/// counter type's step within that setting's limits.
/// </summary>
public class Counter : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel descriptionLabel;
    public UILabel valueLabel;

    private CounterType counterType;

    public void UpdateCounter(CounterType newCounterType)
    {
        counterType = newCounterType;

        titleLabel.text = counterType.title;
        descriptionLabel.text = counterType.description;
        UpdateValueLabel();
    }

    public void Increase()
    {
        // With frags at 10 and a step of 5, the new value is 15 before SetValue clamps it to the
        // frags limits.
        SetValue(GetValue() + counterType.step);
    }

    public void Decrease()
    {
        SetValue(GetValue() - counterType.step);
    }

    private int GetValue()
    {
        MapSettings ms = GameSettings.Instance.userMapSettings;

        switch (counterType.settingsType)
        {
            case SettingsType.Frags:
                return ms.frags;
            case SettingsType.Bots:
                return ms.bots;
            case SettingsType.Time:
                return ms.time;
            default:
                // Any type other than the first three reads respawns.
                return ms.respawns;
        }
    }

    /// <summary>
    /// Limits are (lowest, highest).
    /// </summary>
    private void SetValue(int value)
    {
        MapSettings ms = GameSettings.Instance.userMapSettings;

        switch (counterType.settingsType)
        {
            case SettingsType.Frags:
                // Clamp works on floats, so the result is cast back; a value below limits.x
                // becomes limits.x.
                ms.frags = (int)Mathf.Clamp(value, ms.fragsLimits.x, ms.fragsLimits.y);
                break;
            case SettingsType.Bots:
                ms.bots = (int)Mathf.Clamp(value, ms.botsLimits.x, ms.botsLimits.y);
                break;
            case SettingsType.Time:
                ms.time = (int)Mathf.Clamp(value, ms.timeLimits.x, ms.timeLimits.y);
                break;
            case SettingsType.Respawns:
                ms.respawns = (int)Mathf.Clamp(value, ms.respawnsLimits.x, ms.respawnsLimits.y);
                break;
        }

        // The label is refreshed even when clamping left the value unchanged.
        UpdateValueLabel();
    }

    private void UpdateValueLabel()
    {
        valueLabel.text = GetValue().ToString();
    }
}
