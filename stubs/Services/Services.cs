// Stand-ins for the ad network (AdController) and Google Play Games (GPlayUI): each logs what the
// service would do. Both live once, kept across scene loads.
using UnityEngine;

public class Service<T> : MonoBehaviour where T : Service<T>
{
    public static T Instance;

    protected void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = (T)this;
        DontDestroyOnLoad(gameObject);
    }
}

public class AdController : Service<AdController>
{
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

public class GPlayUI : Service<GPlayUI>
{
    public void ShowLeaderboardUI()
    {
        Debug.Log("GPlayUI: leaderboard shown");
    }

    public void SaveProgrees()
    {
        Debug.Log("GPlayUI: progress saved");
    }
}
