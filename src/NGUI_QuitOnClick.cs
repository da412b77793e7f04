/*
 * Quits the application when its NGUI widget is clicked.
 */
using UnityEngine;

public class NGUI_QuitOnClick : MonoBehaviour 
{

    private void OnClick()
    {
        Application.Quit();
    }
}
