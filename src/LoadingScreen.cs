/*
 * Shows a loading overlay while Unity reports a level load and animates its label with trailing
 * dots. Update polls Application.isLoadingLevel every frame to call Show or Hide. LabelUpdate is
 * started by the UI controllers and restarts itself by name on this object, which lets Hide stop
 * it.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour {

	public static LoadingScreen Instance;

	public bool dontDestroy;
	
	public GameObject loadingScreen;
	public UILabel loadingLabel;
	public bool isShown;

	public string labelPerfix = "Loading";
	public float labelUpdateTime = 1f;

	private float labelUpdateTimer;
	private int currentPoints;
	private int maxPoints = 3;

	void Awake ()
	{
		if (dontDestroy)
		{
			DontDestroyOnLoad(transform.gameObject);
			
			if(Instance != null) //if an instance already exists
			{
				Destroy (transform.gameObject);
			}
			else
			{
				Instance = this;
			} 
		}
		else
		{
			Instance = this;
		}

		loadingScreen.SetActive (false);
		loadingLabel.text = labelPerfix;
	}

	void Update ()
	{
		if (Application.isLoadingLevel && !isShown)
		{
			Show ();

		}
		else if (!Application.isLoadingLevel && isShown)
		{
			Hide ();
		}
	}

	public void Show ()
	{
		loadingScreen.SetActive (true);
		isShown = true;
		loadingLabel.text = labelPerfix;
	}

	public void Hide ()
	{
		loadingScreen.SetActive (false);
		isShown = false;
		labelUpdateTimer = 0f;
		loadingLabel.text = labelPerfix;
		currentPoints = 0;
        StopCoroutine("LabelUpdate");
	}

    /// <summary>
    /// Each run waits labelUpdateTime and then changes the text: with maxPoints 3 it goes Loading,
    /// Loading., Loading.., Loading..., and on the fourth step back to Loading.
    /// </summary>
    public IEnumerator LabelUpdate()
    {
        yield return new WaitForSeconds(labelUpdateTime);
        currentPoints++;

        if (currentPoints > maxPoints)
        {
            currentPoints = 0;
            loadingLabel.text = labelPerfix;
        }
        else
        {
            loadingLabel.text += ".";
        }

        StartCoroutine("LabelUpdate");
    }
}
