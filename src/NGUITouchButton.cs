/*
 * Repeats a SendMessage call to target on every physics step while the NGUI widget is held,
 * turning a press into continuous input.
 */
using UnityEngine;

public class NGUITouchButton : MonoBehaviour {

    public GameObject target;

    public string methodName;

    public bool isPressed;

    // Use this for initialization
    void Start()
    {
    }

    void FixedUpdate()
    {
        if (isPressed)
        {
            target.SendMessage(methodName);
        }
    }

    void OnPress(bool pressed)
    {
        isPressed = pressed;
    }
}
