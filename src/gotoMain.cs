using UnityEngine;
using UnityEngine.SceneManagement;
using Polymer;

// Boot script of the splash scene: registers the ad listener, then loads the game scene.
public class gotoMain : MonoBehaviour
{
    public static string ad_int = "ad_int";
    public static string ad_double = "ad_double";
    public static string ad_reward = "ad_reward";

    // 1 reward earned, -1 ad closed without it, 0 nothing pending.
    public static int isRewarAdClosed = 0;

    public float splashTime = 2f;

    private float startTime;
    private bool isLoading;

    void Awake()
    {
        PolyBaseApi.setAdListener(OnRewardAdClosed);
    }

    void Start()
    {
        startTime = Time.time;
    }

    void Update()
    {
        if (!isLoading && Time.time - startTime >= splashTime)
        {
            isLoading = true;
            SceneManager.LoadScene(1);
        }
    }

    private void OnRewardAdClosed(string placement, bool rewarded)
    {
        isRewarAdClosed = rewarded ? 1 : -1;
    }
}
