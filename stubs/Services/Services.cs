// Stand-ins for the ad network (AdController) and Google Play Games (GPlayUI): each logs what the
// service would do. Both are kept across scene loads.
using UnityEngine;

public class AdController : MonoBehaviour
{
    public static AdController Instance;

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LoadBanner()
    {
        Debug.Log("AdController: banner shown");
    }

    public void HideBanner()
    {
        Debug.Log("AdController: banner hidden");
    }

    public void LoadInterestitial()
    {
        Debug.Log("AdController: interstitial shown");
    }
}

public class GPlayUI : MonoBehaviour
{
    public static GPlayUI Instance;

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowLeaderboardUI()
    {
        Debug.Log("GPlayUI: leaderboard shown");
    }

    public void SaveProgrees()
    {
        Debug.Log("GPlayUI: progress saved");
    }
}
