/*
 * Holds shared helpers behind a static instance: screen borders at the gameplay depth, a revive
 * count, weighted enemy sizes, enemy values scaled from the player's damage per second, number
 * formatting, touch hit checks and an interstitial ad chance based on days since first launch.
 * DataObject supplies the PlayerPrefs keys used here and in DataCtrl. Screen edges are computed in
 * Awake. Enemy sizes are built in Start from DataCtrl.Instance.commonData, which DataCtrl fills in
 * its Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// PlayerPrefs key names; if one is renamed, values saved under the old key are no longer read.
/// </summary>
public class DataObject
{
    public static string VIBRATE = "vibrate";
    public static string SOUNDOFF = "soundOff";
    public static string BESTSCORE = "bestScore";
    public static string COINSAMOUNT = "coinsAmount";
    public static string FIRESPEEDLV = "fireSpeedLv";
    public static string FIREPOWERLV = "firePowerLv";
    public static string COINSUPGRADELV = "coinsUpgradeLv";
    public static string CURRENTSCENE = "currentScene";
    public static string REGISTERDATE = "registerDate";
}

public class UtilsCtrl : MonoBehaviour
{
    public GameObject emitter;

    private static UtilsCtrl utilsInstance = null;

    public static UtilsCtrl Instance
    {
        get
        {
            return utilsInstance;
        }
    }

    public ScreenEdge screenEdge
    {
        get;
        set;
    }

    public int reviveTimes
    {
        get;
        set;
    }

    private bool isInitedBalls;
    private int totalSum;

    private List<int> enemySize = new List<int>();

    void Awake()
    {
        utilsInstance = this;
        InitScreenEdge();
    }

    // Use this for initialization
    void Start()
    {
        // One revive per run, spent by EmitterCollision.
        reviveTimes = 1;
        InitEnemySize();
    }

    private void InitScreenEdge()
    {
        ScreenEdge mscreenEdge = default(ScreenEdge);
        mscreenEdge.gamePosZ = emitter.transform.position.z;
        // Projects the viewport's upper-right corner at the emitter's depth; the two opposite
        // borders mirror it around the camera position.
        Vector3 upperRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Mathf.Abs(-Camera.main.transform.position.z + mscreenEdge.gamePosZ)));
        mscreenEdge.leftBorder = Camera.main.transform.position.x - (upperRight.x - Camera.main.transform.position.x);
        mscreenEdge.rightBorder = upperRight.x;
        mscreenEdge.topBorder = upperRight.y;
        mscreenEdge.downBorder = Camera.main.transform.position.y - (upperRight.y - Camera.main.transform.position.y);
        mscreenEdge.width = mscreenEdge.leftBorder - mscreenEdge.rightBorder;
        mscreenEdge.height = mscreenEdge.topBorder - mscreenEdge.downBorder;

        this.screenEdge = mscreenEdge;
    }

    private void InitEnemySize()
    {
        for (int i = 1; i <= 3; i++)
        {
            // Adds enemyRate[i-1] entries of size i; rates {2,1,0} give the list [1,1,2] and a
            // totalSum of 4.
            for (int j = 0; j < DataCtrl.Instance.commonData.enemyRate[i - 1]; j++)
            {
                enemySize.Add(i);
                this.totalSum += i;
            }
        }
    }

    public int GetEnemySize()
    {
        // Each entry wins with a weight equal to its size. With [1,1,2], a roll of 3 goes 2, 1, -1
        // and returns size 2 as 1. The result is 0-based, and an empty list returns 0.
        int randSum = UnityEngine.Random.Range(1, totalSum + 1);
        for (int i = 0; i < this.enemySize.Count; i++)
        {
            randSum -= this.enemySize[i];
            if (randSum <= 0)
            {
                return this.enemySize[i] - 1;
            }
        }
        return 0;
    }

    public float GetEnemyNum(int enemyTotal, int skillId = -1, int enemyId = 4)
    {
        float enemyNum = 0;

        if (skillId == -1)
        {
            // Opening phase: until enemyTotal first reaches initLowDpsBallCount, values fall
            // between 1 and dps*initDpsRate. After that, isInitedBalls stays true, so the opening
            // phase never comes back.
            if (enemyTotal < DataCtrl.Instance.commonData.initLowDpsBallCount && !isInitedBalls)
            {
                
                enemyNum = UnityEngine.Random.Range(1, DataCtrl.Instance.GetDps() * float.Parse(DataCtrl.Instance.commonData.initDpsRate, CultureInfo.InvariantCulture));
            }
            else
            {
                if (!isInitedBalls)
                {
                    isInitedBalls = true;
                }
                // The roll runs from 0.00 to 0.99 in steps of 0.01, so a hardRate of 0.2 picks the
                // hard range 20% of the time.
                if (UnityEngine.Random.Range(0, 100) / 100f < float.Parse(DataCtrl.Instance.commonData.hardRate, CultureInfo.InvariantCulture))
                {
                    enemyNum = UnityEngine.Random.Range(DataCtrl.Instance.GetDps() * float.Parse(DataCtrl.Instance.commonData.normalDpsRate, CultureInfo.InvariantCulture), DataCtrl.Instance.GetDps() * float.Parse(DataCtrl.Instance.commonData.hardDpsRate, CultureInfo.InvariantCulture));
                }
                else
                {
                    enemyNum = UnityEngine.Random.Range(1, DataCtrl.Instance.GetDps() * float.Parse(DataCtrl.Instance.commonData.normalDpsRate, CultureInfo.InvariantCulture));
                }
            }
        }
        else
        {
            //各种形态的发球机发出来的怪球；
            if(enemyId != 4){
                // An enemyId other than the default 4 picks a bonus ball row by list position; 4
                // uses the boss skill row at skillId. Both scale the row's low and high rates by
                // dps.
                enemyNum = UnityEngine.Random.Range(DataCtrl.Instance.bonusBalls[enemyId].lowRate * DataCtrl.Instance.GetDps(), DataCtrl.Instance.bonusBalls[enemyId].highRate * DataCtrl.Instance.GetDps());
            }else{
                enemyNum = UnityEngine.Random.Range(DataCtrl.Instance.bossSkills[skillId].lowRate * DataCtrl.Instance.GetDps(), DataCtrl.Instance.bossSkills[skillId].highRate * DataCtrl.Instance.GetDps());
            }
        }

        return enemyNum;
    }

    public string FormatNum(int num)
    {
        string numStr = string.Empty;
        // Integer division picks the format: 999 stays '999', 1234 gives '1.23k' and 15600 gives
        // '15.6k'; negative numbers are printed as they are.
        int temp = num / 1000;
        if (temp < 1)
        {
           numStr = num.ToString();
        }
        else if (temp < 10)
        {
            numStr = (num / 1000.00).ToString("0.00") + "k";
        }
        else
        {
            numStr = (num / 1000.00).ToString("0.0") + "k";
        }
        return numStr;
    }

    public void Vibrate()
    {
        // 0, the default, means vibration is on.
        if (DataCtrl.Instance.vibrate == 0)
        {
            Handheld.Vibrate();
        }
    }
    public void Restart()
    {
        SceneManager.LoadScene(1);
    }
    /// <summary>
    /// 检测触摸，是不是点在了ui或者背景面板上
    /// </summary>
    /// <returns></returns>
    public TouchedType IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        // Reads touch 0, so call this only while at least one touch is active.
        Vector2 touchPos = Input.GetTouch(0).position;
        eventDataCurrentPosition.position = touchPos;
        List<RaycastResult> results = new List<RaycastResult>();
        if (EventSystem.current)
        {
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        }

        // The first hit on the UI or background layer decides the result; with no such hit, the
        // touch counts as a game touch.
        for (int i = 0; i < results.Count; i++)
        {
            if (results[i].gameObject.layer == LayerMask.NameToLayer("UI"))
            {
                return TouchedType.UI;
            }
            if (results[i].gameObject.layer == LayerMask.NameToLayer("background"))
            {
                return TouchedType.PANEL;
            }
        }
        return TouchedType.GAME;
    }

    public float GetAngle(Vector3 v1, Vector3 v2)
    {
        // Degrees measured from straight down: v2 below v1 gives 0, to the right 90, to the left
        // -90, and above 180.
        return Mathf.Atan2(v2.x - v1.x, v1.y - v2.y) * 180 / Mathf.PI;
    }

    //上述定义的后两天，分别以10%和20%的概率展示插屏；
    public bool CanShowInstAds()
    {
        string registerDate = PlayerPrefs.GetString(DataObject.REGISTERDATE, "-");
        if (registerDate == "-")
        {
            return false;
        }

        float randomNum = UnityEngine.Random.Range(0f, 100f);

        // registerDate is parsed with the current culture, the same one used when it was written.
        // Days truncates, so the 10% band covers up to 48 hours, and after two full days the
        // chance is 30%.
        TimeSpan timeSpan = DateTime.Now - System.Convert.ToDateTime(registerDate);
        if (timeSpan.Days <= 1)
        {
            if (randomNum <= 10)
            {
                return true;
            }
            return false;

        }
        else if (timeSpan.Days <= 2)
        {
            if (randomNum <= 20)
            {
                return true;
            }
            return false;
        }
        else
        {
            if (randomNum <= 30)
            {
                return true;
            }
            return false;
        }
    }
}
