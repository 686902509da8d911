/*
 * Connects to Google Play Games at startup, reports leaderboard scores and achievement progress,
 * and opens the platform UIs on request. Instance lazily creates a persistent GameObject when none
 * exists, and Awake keeps the first instance and destroys later ones. Reports are sent only while
 * the local user is authenticated and are otherwise dropped without retry; the Show methods
 * instead start an authentication when the user is not signed in.
 */
using UnityEngine;
using System.Text;

public class SocialPlatformManager : MonoBehaviour
{
    public const string BEST_WAVE_LEADER_BOARD = "YOUR_LEADERBOARD_ID";

    static System.Action<bool> tt;
    static System.Action<bool> tu;
    static System.Action<bool> tv;

    StringBuilder sb = new StringBuilder();
    private static SocialPlatformManager sInstance = null;
    /// <summary>
    /// Reading Instance before any scene object exists creates one; AddComponent runs Awake, which
    /// registers it and marks it DontDestroyOnLoad.
    /// </summary>
    public static SocialPlatformManager Instance { get { if (sInstance == null) { sInstance = new GameObject("@socialplatformmanager").AddComponent<SocialPlatformManager>(); } return sInstance; } private set { } }

    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (sInstance != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    /// <summary>
    /// Activates Play Games as the Social platform before authenticating, so the Social calls below
    /// go through it; the login result is only logged.
    /// </summary>
    void Start()
    {
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration configuration = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
        GooglePlayGames.PlayGamesPlatform.Activate();
        if (!Social.localUser.authenticated)
        {
            
            Social.localUser.Authenticate ((bool success) => { if (success) { Debug.Log("GPGS Login yesyes"); } else { Debug.Log("GPGS Login nonono"); } return; });
        }
    }

    void HandleAuthenticated(bool success)
    {
        if (success)
        {
            Debug.Log("**** Handle Authenticated Success" + success);
        }
        else
        {
            Debug.Log("**** Handle Authenticated FAILED" + success);
        }
    }

    public void ScoreReport(int score)
    {
        LeaderBoardWaveReport ( score , 0  );
    }

    /// <summary>
    /// Scales score by 10 to the power demical in int arithmetic before widening to long; for
    /// example, score 12 with demical 2 reports 1200, and demical 0 or less leaves it unchanged.
    /// </summary>
    public void LeaderBoardWaveReport( int score, int demical = 0 )
    {
        int multiple = 1;

        for (int i = 0; i < demical; i++)
            multiple *= 10;

        Debug.Log("LeaderBoard Report Score: " + score);

        ReportLeaderBoardScore( BEST_WAVE_LEADER_BOARD , score * multiple );
    }

    public void ReportLeaderBoardScore(string leaderboardID, long score)
    {
        if (Social.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, leaderboardID, (bool success) => {
                if (success)
                {
                    Debug.Log("****GoogleplayService Leaderboard Report Success****");
                }
                else
                {
                    Debug.Log("****GoogleplayService Leaderboard Report Failed****");
                }
            });
        }
    }

    public void ReportAchievementProgress(string achievementId, double progress)
    {
        if (Social.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(achievementId, progress,
                (bool success) => {
                }
                );
        }
    }

    void HandleAchieVEmentReported(bool success)
    {
        if (success)
        {
            Debug.Log("**** HandleAchieVEmentReported Success" + success);
        }
        else
        {
            Debug.Log("**** HandleAchieVEmentReported FAILED" + success);
        }
    }

    void HandleProgressReported(bool success)
    {
    }

    public void ShowAchieVEments()
    {

        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Social.localUser.Authenticate(HandleAuthenticated);
        }
    }

    /// <summary>
    /// When the user is not signed in this only starts login; the leaderboard is not opened
    /// afterwards, so the call has to be made again.
    /// </summary>
    public void ShowLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            Social.localUser.Authenticate(HandleAuthenticated);
        }
    }
}
