/*
 * Holds one shared instance, created by the static field initializer, that signs the player in
 * through Google Play Games and reports the best score to the top-player leaderboard. Authenticate
 * activates the platform and, on success, posts the score stored under DataObject.BESTSCORE. The
 * leaderboard and achievement methods show their screen when signed in, or start sign-in
 * otherwise. mHighestPostedScore is seeded from the same stored score and keeps lower scores from
 * being reported.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameManager
{
    private static GameManager sInstance = new GameManager();
    private string mAuthProgressMessage =
        "Signing in and loading your progress...";
    private int mLevel;
    private bool mAuthenticating;
    private int mHighestPostedScore;
    private bool mSaving;
    private string mAutoSaveName;
    private Texture2D mScreenImage;
    private string userInfo;
    /// <summary>
    /// Private, so the class is reached only through Instance. The stored best score becomes the
    /// floor for later reports.
    /// </summary>
    private GameManager() {
        mAutoSaveName = "Autosaved";
        mHighestPostedScore = PlayerPrefs.GetInt(DataObject.BESTSCORE);
    }

    public static GameManager Instance
    {
        get
        {
            return sInstance;
        }
    }
    public void CaptureScreenshot()
    {
        // Any earlier capture is destroyed before a new texture replaces it, so only one
        // screenshot texture is held at a time.
        if (mScreenImage != null)
        {
            Object.Destroy(mScreenImage);
        }
        mScreenImage = new Texture2D(Screen.width, Screen.height);
        // ReadPixels copies the full screen into the texture and Apply uploads it; the texture
        // stays in mScreenImage.
        mScreenImage.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        mScreenImage.Apply();
        Debug.Log("Captured screen: " + mScreenImage);
    }
    public void Authenticate()
    {
        // mAuthenticating covers the window between the request and its callback, so a second call
        // cannot start another sign-in.
        if (Authenticated || mAuthenticating)
        {
            // Already authenticated.
            Debug.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }

        // Enable debugging output (recommended)
        PlayGamesPlatform.DebugLogEnabled = true;

        // Activate the Google Play Games platform
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

		// 设置leadboard的默认提交地址。
		((PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI(GPGSIds.leaderboard_top_player);

        // Sign in to Google Play Games
        mAuthenticating = true;
        // The callback clears mAuthenticating whether or not sign-in succeeded, so a later call
        // can retry.
        Social.localUser.Authenticate((bool success) => {
            mAuthenticating = false;
            if (success)
            {
                Debug.Log("Login successful!");
                PostToLeaderboard();
            }
            else
            {
                
                Debug.LogWarning("Failed to sign in with Google Play Games.");
            }
        });
    }
    private void AccessGameCenterCallback(bool success)
    {
        mAuthenticating = false;
        Debug.Log("*** AccessGameCenterCallback: success = " + success);

        if (success)
        {
            userInfo = "Username: " + Social.localUser.userName +
              "\nUser ID: " + Social.localUser.id +
              "\nIsUnderage: " + Social.localUser.underage;
            Debug.Log(userInfo);
            PostToLeaderboard();
        }
        else
        {
           
        }
    }

    public bool Authenticating
    {
        get { return mAuthenticating; }
    }

    public bool Authenticated
    {
        get { return Social.Active.localUser.authenticated; }
    }
    public void SignOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    public string AuthProgressMessage
    {
        get { return mAuthProgressMessage; }
    }
    public void ShowLeaderboardUI()
    {
        // When the player is signed out and no sign-in is running, the call starts sign-in
        // instead. The board is not opened when that sign-in completes; the callback only posts
        // the score.
        if (Authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else if (!Authenticating)
        {
            Authenticate();
        }
    }
    public void ShowAchievementsUI()
    {
        
		if (Authenticated)
        {
			Social.ShowAchievementsUI();
        } else if (!Authenticating)
        {
            Authenticate();
        }
    }
    public void PostToLeaderboard()
    {
        int highScore = PlayerPrefs.GetInt(DataObject.BESTSCORE);
        PostToLeaderboard(highScore);
    }
    public void PostToLeaderboard(int highScore)
    {
        // A score is sent only when the player is signed in and the score is at least the highest
        // already posted. For example, with 500 posted, 480 is skipped while 500 or 520 is sent.
        // The floor is raised as soon as the request is made, before its callback reports success.
        if (Authenticated && (highScore >= mHighestPostedScore))
        {
            Social.ReportScore(highScore, GPGSIds.leaderboard_top_player, (bool success) => {
                Debug.Log("*** HandleScoreReported: success = " + success);
            });
            mHighestPostedScore = highScore;
        }
        else
        {
            Debug.LogWarning("Not reporting score, auth = " + Authenticated + " " + highScore + " < " + mHighestPostedScore);
        }
    }
}
