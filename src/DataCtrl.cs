/*
 * Loads game configuration at startup and holds it, with the player's saved progress, behind a
 * static instance that other scripts read. Awake publishes the instance and runs InitData.
 * InitData fills CommonData and WisdomData from JSON text assets, builds one list per
 * comma-separated table asset, and then reads saved settings and progress from PlayerPrefs. Other
 * scripts change the progress properties in memory and call WriteUserLocalData to persist them.
 * The Get methods combine the upgrade tables, the saved upgrade levels and CommonData rates into
 * derived values such as fire speed, damage per second, boss life and enemy limits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using LitJson;

/// <summary>
/// Shape of the Common JSON asset, which LitJson fills by member name. Several rate settings are
/// kept as strings and parsed with InvariantCulture where they are used, so a dot decimal parses
/// the same under every device locale.
/// </summary>
public class CommonData
{
    public string[] initHeight;
    public string initVelocityX;
    public string[] initAngularVelocityY;
    public string[] moveDis;
    public string enemyInterval;
    public string enemyPeriod;
    /// <summary>
    /// Read by UtilsCtrl.InitEnemySize as three counts, one for each enemy size from 1 to 3, so it
    /// needs at least three entries.
    /// </summary>
    public int[] enemyRate;
    public int initFireSpeed;
    public string bulletSpeed;
    public string emitterMoveSpeed;
    /// <summary>
    /// Upper bound on emission slots per second in Emitter.SetBullets; fire speed above it adds
    /// bullets to existing slots instead of firing more often.
    /// </summary>
    public int fsMax;
    public string dpsRate;
    public string totalNumParm;
    public int totalNumParmStage;
    public string initDpsRate;
    public int initLowDpsBallCount;
    public string normalDpsRate;
    public string hardDpsRate;
    public string hardRate;
    public int maxEnemyActive;
    public string coinsBaojiRate;
    public string coinsExtraRate;
    public string coinsCountRate;
    public string coinsStayTime;
    public int ballsToBossStage;
    public string bossLifeRate1;
    public string bossLifeRate2;
    public int bossStageInitCD;
    public string bossCommSkillTime;
}

public class WisdomData
{
     public string[] famous; 
}

public class DataCtrl : MonoBehaviour {

    /// <summary>
    /// Set by Awake to the last DataCtrl that woke; Instance returns null before that.
    /// </summary>
    private static DataCtrl dataInstance = null;

    public static DataCtrl Instance
    {
        get
        {
            return dataInstance;
        }
    }

    public CommonData commonData
    {
        get;
        set;
    }
    

    public List<FireSpeed> fireSpeeds
    {
        get;
        set;
    }
    public List<FirePower> firePowers
    {
        get;
        set;
    }
    public List<CoinsUpgrade> coinsUpgrades
    {
        get;
        set;
    }
    public List<BossConfig> bossConfigs
    {
        get;
        set;
    }
    public List<BonusBalls> bonusBalls
    {
        get;
        set;
    }
    public List<BossSkills> bossSkills
    {
        get;
        set;
    }

    public WisdomData wisdomData
    {
        get;
        set;
    }

    /// <summary>
    /// Saved flag where 0 means vibration is on: UtilsCtrl.Vibrate only vibrates when this is 0.
    /// </summary>
    public int vibrate
    {
        get;
        set;
    }
    public int sountOff
    {
        get;
        set;
    }
    public int bestScore
    {
        get;
        set;
    }
    public int coinsAmount
    {
        get;
        set;
    }
    public int fireSpeedLv
    {
        get;
        set;
    }
    public int firePowerLv
    {
        get;
        set;
    }
    public int coinsUpgradeLv
    {
        get;
        set;
    }
    public int currentScene
    {
        get;
        set;
    }
    public string registerDate
    {
        get;
        set;
    }

    void Awake ()
    {
        dataInstance = this;
        InitData();
    }
    
    /// <summary>
    /// Every table list is recreated before reading, so a repeated call rebuilds the tables instead
    /// of appending duplicate rows. A missing asset makes its read throw when textAsset.text is
    /// accessed, and that stops the reads after it.
    /// </summary>
    public void InitData()
    {
        fireSpeeds = new List<FireSpeed>();
        firePowers = new List<FirePower>();
        coinsUpgrades = new List<CoinsUpgrade>();
        bossConfigs = new List<BossConfig>();
        bonusBalls = new List<BonusBalls>();
        bossSkills = new List<BossSkills>();
        ReadCommonData();
        ReadWisdomData();
        ReadFireSpeed();
        ReadFirePower();
        ReadCoinsUpgrade();
        ReadBossConfig();
        ReadBonusBalls();
        ReadBossSkills();
        ReadUserLocalData();        
    }

    private void ReadCommonData()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("Common");
        commonData = JsonMapper.ToObject<CommonData>(textAsset.text);
    }

    private void ReadWisdomData()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("Wisdom");
        wisdomData = JsonMapper.ToObject<WisdomData>(textAsset.text);
    }

    private void ReadFireSpeed()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("FireSpeed");
        // Splitting on both CR and LF with RemoveEmptyEntries gives one entry per non-blank line,
        // whether the asset uses LF or CRLF endings. The loop skips the first line as a header;
        // each later line is level,speed,cost, so '0,3,100' becomes level 0, speed 3, cost 100.
        string[] itemStrings = textAsset.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 1; i < itemStrings.Length; i++)
        {
            FireSpeed fireSpeed;
            string[] fieldStrings = itemStrings[i].Split(new char[] { ',' });
            // Integers parse with the current culture; a row with fewer than three fields or with
            // non-numeric text throws and stops the load.
            fireSpeed.level = int.Parse(fieldStrings[0]);
            fireSpeed.speed = int.Parse(fieldStrings[1]);
            fireSpeed.cost = int.Parse(fieldStrings[2]);
            fireSpeeds.Add(fireSpeed);
        }
    }

    private void ReadFirePower()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("FirePower");
        string[] itemStrings = textAsset.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 1; i < itemStrings.Length; i++)
        {
            FirePower firePower;
            string[] fieldStrings = itemStrings[i].Split(new char[] { ',' });
            firePower.level = int.Parse(fieldStrings[0]);
            // Power is a float; InvariantCulture keeps '1.5' readable on devices whose locale uses
            // a comma decimal.
            firePower.power = float.Parse(fieldStrings[1], CultureInfo.InvariantCulture);
            firePower.cost = int.Parse(fieldStrings[2]);
            firePowers.Add(firePower);
        }
    }

    /// <summary>
    /// Same row layout as ReadFirePower: level, a float bonus, then cost.
    /// </summary>
    private void ReadCoinsUpgrade()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("CoinsUpgrade");
        string[] itemStrings = textAsset.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 1; i < itemStrings.Length; i++)
        {
            CoinsUpgrade up;
            string[] fieldStrings = itemStrings[i].Split(new char[] { ',' });
            up.level = int.Parse(fieldStrings[0]);
            up.bonus = float.Parse(fieldStrings[1], CultureInfo.InvariantCulture);
            up.cost = int.Parse(fieldStrings[2]);
            coinsUpgrades.Add(up);
        }
    }

    /// <summary>
    /// Each row needs five fields: bossId, skillType, cd, param1, param2.
    /// </summary>
    private void ReadBossConfig()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("BossConfig");
        string[] itemStrings = textAsset.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 1; i < itemStrings.Length; i++)
        {
            BossConfig bossConfig;
            string[] fieldStrings = itemStrings[i].Split(new char[] { ',' });
            bossConfig.bossId = int.Parse(fieldStrings[0]);
            bossConfig.skillType = int.Parse(fieldStrings[1]);
            bossConfig.cd = float.Parse(fieldStrings[2], CultureInfo.InvariantCulture);
            bossConfig.param1 = float.Parse(fieldStrings[3], CultureInfo.InvariantCulture);
            bossConfig.param2 = float.Parse(fieldStrings[4], CultureInfo.InvariantCulture);
            bossConfigs.Add(bossConfig);
        }
    }

    /// <summary>
    /// Each row needs seven fields. UtilsCtrl.GetEnemyNum indexes this list by position with
    /// enemyId, not by ballId.
    /// </summary>
    private void ReadBonusBalls()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("BonusBalls");
        string[] itemStrings = textAsset.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 1; i < itemStrings.Length; i++)
        {
            BonusBalls balls;
            string[] fieldStrings = itemStrings[i].Split(new char[] { ',' });
            balls.ballId = int.Parse(fieldStrings[0]);
            balls.ballType = int.Parse(fieldStrings[1]);
            balls.lowRate = float.Parse(fieldStrings[2], CultureInfo.InvariantCulture);
            balls.highRate = float.Parse(fieldStrings[3], CultureInfo.InvariantCulture);
            balls.time = float.Parse(fieldStrings[4], CultureInfo.InvariantCulture);
            balls.param1 = float.Parse(fieldStrings[5], CultureInfo.InvariantCulture);
            balls.param2 = float.Parse(fieldStrings[6], CultureInfo.InvariantCulture);
            bonusBalls.Add(balls);
        }
    }

    private void ReadBossSkills()
    {
        // Reads the asset named BossSkill; each row needs seven fields, and GetEnemyNum indexes
        // the list by position with skillId.
        TextAsset textAsset = Resources.Load<TextAsset>("BossSkill");
        string[] itemStrings = textAsset.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 1; i < itemStrings.Length; i++)
        {
            BossSkills skill;
            string[] fieldStrings = itemStrings[i].Split(new char[] { ',' });
            skill.skillId = int.Parse(fieldStrings[0]);
            skill.skillType = int.Parse(fieldStrings[1]);
            skill.time = float.Parse(fieldStrings[2], CultureInfo.InvariantCulture);
            skill.lowRate = float.Parse(fieldStrings[3], CultureInfo.InvariantCulture);
            skill.highRate = float.Parse(fieldStrings[4], CultureInfo.InvariantCulture);
            skill.param1 = float.Parse(fieldStrings[5], CultureInfo.InvariantCulture);
            skill.param2 = float.Parse(fieldStrings[6], CultureInfo.InvariantCulture);
            bossSkills.Add(skill);
        }
    }

    /// <summary>
    /// Every missing key defaults to 0, so a first run starts at level 0, which indexes the first
    /// data row of each table.
    /// </summary>
    private void ReadUserLocalData()
    {
        vibrate = PlayerPrefs.GetInt(DataObject.VIBRATE, 0);
        sountOff = PlayerPrefs.GetInt(DataObject.SOUNDOFF, 0);
        bestScore = PlayerPrefs.GetInt(DataObject.BESTSCORE, 0);
        coinsAmount = PlayerPrefs.GetInt(DataObject.COINSAMOUNT, 0);
        fireSpeedLv = PlayerPrefs.GetInt(DataObject.FIRESPEEDLV, 0);
        firePowerLv = PlayerPrefs.GetInt(DataObject.FIREPOWERLV, 0);
        coinsUpgradeLv = PlayerPrefs.GetInt(DataObject.COINSUPGRADELV, 0);
        currentScene = PlayerPrefs.GetInt(DataObject.CURRENTSCENE, 0);
        registerDate = PlayerPrefs.GetString(DataObject.REGISTERDATE, "-");
        // '-' marks a first run. The current time is stored in the current culture's format and
        // saved at once, so later launches keep this first value and UtilsCtrl.CanShowInstAds can
        // count days from it.
        if (registerDate == "-")
        {
            registerDate = DateTime.Now.ToString();
            PlayerPrefs.SetString(DataObject.REGISTERDATE, registerDate);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Writes every progress value except registerDate, which is stored only once in
    /// ReadUserLocalData, then flushes with Save.
    /// </summary>
    public void WriteUserLocalData()
    {
        PlayerPrefs.SetInt(DataObject.VIBRATE, vibrate);
        PlayerPrefs.SetInt(DataObject.SOUNDOFF, sountOff);
        PlayerPrefs.SetInt(DataObject.BESTSCORE, bestScore);
        PlayerPrefs.SetInt(DataObject.COINSAMOUNT, coinsAmount);
        PlayerPrefs.SetInt(DataObject.FIRESPEEDLV, fireSpeedLv);
        PlayerPrefs.SetInt(DataObject.FIREPOWERLV, firePowerLv);
        PlayerPrefs.SetInt(DataObject.COINSUPGRADELV, coinsUpgradeLv);
        PlayerPrefs.SetInt(DataObject.CURRENTSCENE, currentScene);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The level comes from PlayerPrefs rather than from fireSpeedLv, so an upgrade counts only
    /// after it has been saved. A row speed of 4 plus an initFireSpeed of 6 gives 10.
    /// </summary>
    public int GetCurrFireSpeed()
    {
        return fireSpeeds[PlayerPrefs.GetInt(DataObject.FIRESPEEDLV, 0)].speed + commonData.initFireSpeed;
    }

    public float GetDps()
    {
        // Fire speed multiplied by the power of the saved power level; speed 10 and power 1.5 give
        // 15.
        return (fireSpeeds[PlayerPrefs.GetInt(DataObject.FIRESPEEDLV, 0)].speed + commonData.initFireSpeed) * firePowers[PlayerPrefs.GetInt(DataObject.FIREPOWERLV, 0)].power;
    }

    public float GetBossLife(int stageId)
    {
        // Boss life is ceil(dps * bossLifeRate1 * (1 + (stageId - 1) * bossLifeRate2)). With dps
        // 15, rate1 10 and rate2 0.5, stage 1 gives 150 and stage 3 gives 300; the whole number is
        // returned as a float.
        return Mathf.CeilToInt(this.GetDps() * float.Parse(DataCtrl.Instance.commonData.bossLifeRate1, CultureInfo.InvariantCulture) * (1 + (stageId - 1) * float.Parse(DataCtrl.Instance.commonData.bossLifeRate2, CultureInfo.InvariantCulture)));
    }

    public float GetTotalEnemyNumLimit(int stageId)
    {
        // Stages beyond totalNumParmStage use that stage's value, so the limit stops growing
        // there.
        if (stageId > commonData.totalNumParmStage)
        {
            stageId = commonData.totalNumParmStage;
        }
        // With dps 15, dpsRate 20 and totalNumParm 0.1, stage 3 gives 15 * 20 * 1.2 = 360.
        return this.GetDps() * float.Parse(DataCtrl.Instance.commonData.dpsRate, CultureInfo.InvariantCulture) * (1 + (stageId - 1) * float.Parse(DataCtrl.Instance.commonData.totalNumParm, CultureInfo.InvariantCulture));
    }

    public int GetMaxActiveLimit(int stageId)
    {
        // Growth stops at stage 3, so the limit is maxEnemyActive, then +1, then +2 from stage 3
        // on.
        if (stageId > 3)
        {
            stageId = 3;
        }
        return DataCtrl.Instance.commonData.maxEnemyActive + (stageId - 1);
    }
}
