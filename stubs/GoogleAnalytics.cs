// Plain stand-in for GoogleAnalyticsV3 (Google Analytics for Unity): nothing is sent; each call is
// logged. Written from the game's calls.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;

    void Awake()
    {
        instance = this;
    }

    public void StartSession()
    {
        Debug.Log("GoogleAnalytics: StartSession");
    }

    public void LogScreen(string title)
    {
        Debug.Log("GoogleAnalytics: LogScreen " + title);
    }
}
