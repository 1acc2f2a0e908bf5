/*
 * Runs the main play loop: spawning enemies, splitting them, dropping coins and switching game
 * states. While GAMING and below the stage limits from DataCtrl, Update calls createEnemy on a
 * timer and moves the emitter from pointer input. createEnemy and splitEnemy fill EnemyData, take
 * objects from EnemysPool and raise enemyAmount and enemyNumAmount, which SetEnemyKilled and
 * SetEnemyNumKilled lower again. After enough spawns the status becomes BOSSREADY, and
 * SetEnemyKilled calls GotoBossMode once the live count is cleared or drops to zero.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class MyGame : MonoBehaviour
{
    public GameObject moon;
    public GameObject emitter;
    public GameObject wallLeft;
    public GameObject wallRight;
    /// <summary>
    /// moonAngle is added to the moon's Euler angles once per frame, so its spin speed follows the
    /// frame rate.
    /// </summary>
    Vector3 moonAngle;
    Vector3 screenPos;
    /// <summary>
    /// Holds a delay until Start runs, then an absolute Time.time at which the next spawn may
    /// happen.
    /// </summary>
    private float nextEnemy = 1.0f;
    private GameStatus gameStatus;
    /// <summary>
    /// enemyAmount counts live non-boss enemies, and enemyNumAmount sums their num values. Both are
    /// checked against the stage limits before spawning.
    /// </summary>
    private float enemyAmount;
    private float enemyNumAmount;
    private float enemyInterval;
    private int enemyTotal;
    private float enemyPeriod;
    private BossModeStatue bossMode;
    /// <summary>
    /// Flipped before each boss-stage spawn, so boss spawns alternate sides, starting with +1.
    /// </summary>
    private int bossEnemyDirection = -1;
    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 60;
        AudioCtrl.Instance.PlayBgm(AudioType.BGMNORMAL);
        // Gives the moon a random starting roll and a random per-frame spin between -2 and 2
        // degrees about y.
        moon.transform.eulerAngles = new Vector3(moon.transform.eulerAngles.x, moon.transform.eulerAngles.y, Random.Range(-180f, 180f));
        moonAngle = new Vector3(0f, Random.Range(-2f, 2f), 0);
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 wallLeftPos = wallLeft.transform.position;
        wallLeftPos.x = UtilsCtrl.Instance.screenEdge.leftBorder;
        wallLeft.transform.position = wallLeftPos;

        Vector3 wallRightPos = wallRight.transform.position;
        wallRightPos.x = UtilsCtrl.Instance.screenEdge.rightBorder;
        wallRight.transform.position = wallRightPos;

        // With the initial 1.0, the first spawn waits about one second after Start.
        nextEnemy = Time.time + nextEnemy;
        // Config values are strings parsed with the invariant culture, so a '.' decimal parses the
        // same under any device locale.
        enemyInterval = float.Parse(DataCtrl.Instance.commonData.enemyInterval, CultureInfo.InvariantCulture);
    }
    private void MoveEmitter(bool isCanMove, float tPosX)
    {
        if (emitter)
        {
            emitter.GetComponent<Emitter>().Move(isCanMove, tPosX);
        }
    }
    /// <summary>
    /// Spawns one enemy. In GAMING it obeys the stage limits and the minimum gap, and it counts
    /// toward the boss stage. In BOSSING it places a boss enemy at bossPos or at a side edge, with
    /// a skill-driven chance of a bonus ball. In every other status it does nothing.
    /// </summary>
    public void createEnemy(int skillId = 0, Vector3 bossPos = new Vector3())
    {
        if (gameStatus == GameStatus.GAMING)
        {
            // Re-checks the same stage limits that Update uses, and adds the enemyPeriod minimum
            // gap since the last regular spawn.
            if (enemyNumAmount >= DataCtrl.Instance.GetTotalEnemyNumLimit(GameObject.Find("Canvas").GetComponent<UICtrl>().GetCurrStage())
                || enemyAmount > DataCtrl.Instance.GetMaxActiveLimit(GameObject.Find("Canvas").GetComponent<UICtrl>().GetCurrStage())
                || Time.time - enemyPeriod < float.Parse(DataCtrl.Instance.commonData.enemyPeriod, CultureInfo.InvariantCulture))
            {
                return;
            }
            EnemyData data = new EnemyData();
            // Random.Range on ints excludes 10, so 10 of the 20 values give 1 and the side is an
            // even pick.
            int direction = Random.Range(-10, 10) >= 0 ? 1 : -1;
            // x sits on the chosen edge at plus or minus width/2. y is a random fraction from
            // initHeight, scaled by half the screen height.
            data.initPos = new Vector3(direction * (UtilsCtrl.Instance.screenEdge.width / 2),
                Random.Range(float.Parse(DataCtrl.Instance.commonData.initHeight[0], CultureInfo.InvariantCulture), float.Parse(DataCtrl.Instance.commonData.initHeight[1], CultureInfo.InvariantCulture)) * UtilsCtrl.Instance.screenEdge.height / 2,
                UtilsCtrl.Instance.screenEdge.gamePosZ);
            data.num = UtilsCtrl.Instance.GetEnemyNum(enemyTotal, -1, 4);
            data.size = UtilsCtrl.Instance.GetEnemySize();
            data.moveDis = Random.Range(float.Parse(DataCtrl.Instance.commonData.moveDis[0], CultureInfo.InvariantCulture), float.Parse(DataCtrl.Instance.commonData.moveDis[1], CultureInfo.InvariantCulture)) * UtilsCtrl.Instance.screenEdge.width;
            data.rSpeed = new Vector3(0, direction * Random.Range(float.Parse(DataCtrl.Instance.commonData.initAngularVelocityY[0], CultureInfo.InvariantCulture), float.Parse(DataCtrl.Instance.commonData.initAngularVelocityY[1], CultureInfo.InvariantCulture)), 0);
            // Horizontal velocity points against direction, so an enemy starting at the right edge
            // moves left toward the centre.
            data.hSpeed = new Vector3(-direction * float.Parse(DataCtrl.Instance.commonData.initVelocityX, CultureInfo.InvariantCulture), 0, 0);
            data.isBossEnemy = false;
            data.enemyId = 0;
            enemyTotal++;
            enemyAmount++;
            enemyNumAmount += data.num;
            enemyPeriod = Time.time;
            GameObject t = EnemysPool.Instance.GetPooledObject(data.size);
            if (t != null)
            {
                t.GetComponent<EnemyObject>().Init(data);
                t.SetActive(true);
            }
            GameObject.Find("Canvas").GetComponent<UICtrl>().RefreshStage(enemyTotal);
            //turn into boss level.
            if (enemyTotal >= DataCtrl.Instance.commonData.ballsToBossStage)
            {
                // For example, with ballsToBossStage set to 30, the 30th regular spawn resets
                // enemyTotal and sets BOSSREADY, which stops further regular spawns.
                enemyTotal = 0;
                bossMode = BossModeStatue.READY;
                gameStatus = GameStatus.BOSSREADY;
            }
        } else if (gameStatus == GameStatus.BOSSING)
        {
            EnemyData data = new EnemyData();
            bool isBonus = false;
            data.enemyId = 4;
            
            // rate runs from 1 to 100, so param2 acts as a percent chance; param2 of 30 gives a
            // bonus ball on rolls 1 to 30.
            int rate = Random.Range(1, 101);

            if (rate <= DataCtrl.Instance.bossSkills[skillId].param2)
            {
                isBonus = true;
                // A bonus ball takes an id below the bonusBalls count through the modulo, while
                // non-bonus boss enemies keep id 4.
                data.enemyId = Random.Range(1, 100) % DataCtrl.Instance.bonusBalls.Count;
            }
            bossEnemyDirection *= -1;
            // Skill 0 spawns at bossPos; other skills spawn at the alternating screen edge, at
            // bossPos height.
            if (skillId == 0)
            {
                data.initPos = bossPos;
                
            } else
            {
                data.initPos = new Vector3( bossEnemyDirection * (UtilsCtrl.Instance.screenEdge.width / 2), bossPos.y, bossPos.z);
            }
            data.num = UtilsCtrl.Instance.GetEnemyNum(enemyTotal, skillId, data.enemyId);
            if (isBonus)
            {
                data.size = 1;
            } else
            {
                data.size = UtilsCtrl.Instance.GetEnemySize();
            }
            data.moveDis = 0.2f * UtilsCtrl.Instance.screenEdge.width;
            data.rSpeed = new Vector3(0, bossEnemyDirection * Random.Range(float.Parse(DataCtrl.Instance.commonData.initAngularVelocityY[0], CultureInfo.InvariantCulture), float.Parse(DataCtrl.Instance.commonData.initAngularVelocityY[1], CultureInfo.InvariantCulture)), 0);
            data.hSpeed = new Vector3(-bossEnemyDirection * float.Parse(DataCtrl.Instance.commonData.initVelocityX, CultureInfo.InvariantCulture), 0, 0);
            // Boss enemies are not counted in enemyTotal, enemyAmount or enemyNumAmount.
            data.isBossEnemy = true;

            GameObject t = EnemysPool.Instance.GetPooledObject(data.size);
            if (t != null)
            {
                t.GetComponent<EnemyObject>().Init(data);
                t.SetActive(true);
            }

        }
    }
    /// <summary>
    /// Replaces a hit enemy with two enemies of the next smaller size, moving apart from pos. Each
    /// child gets half of num rounded up, so num 5 gives two of 3 and num 1 gives two of 1. size
    /// must be above 0, since size - 1 is the pool index.
    /// </summary>
    public void splitEnemy(Vector3 pos, float num, int size, bool isBossEnemy)
    {
        EnemyData data = new EnemyData();
        data.isBossEnemy = isBossEnemy;
        data.enemyId = 4;
        data.initPos = pos;
        data.num = Mathf.Ceil(num / 2);
        data.size = size - 1;
        data.moveDis = 0;
        data.rSpeed = new Vector3(0, Random.Range(float.Parse(DataCtrl.Instance.commonData.initAngularVelocityY[0], CultureInfo.InvariantCulture), float.Parse(DataCtrl.Instance.commonData.initAngularVelocityY[1], CultureInfo.InvariantCulture)), 0);
        float ySpeed = 0;
        // Children from the upper half get a fixed upward speed of 0.5. From below, the speed
        // grows with depth; for example, y = -2 gives 2.7.
        if (pos.y >= 0)
        {
            ySpeed = 0.5f;
        } else
        {
            ySpeed = -pos.y + 0.7f;
        }
        data.hSpeed = new Vector3(-float.Parse(DataCtrl.Instance.commonData.initVelocityX, CultureInfo.InvariantCulture), ySpeed, 0);
        GameObject t = EnemysPool.Instance.GetPooledObject(data.size);
        if (t != null)
        {
            t.GetComponent<EnemyObject>().Init(data);
            if (!isBossEnemy)
            {
                enemyAmount++;
                enemyNumAmount += data.num;
            }
            t.SetActive(true);
        }

        data.rSpeed *= -1;
        data.hSpeed = new Vector3(float.Parse(DataCtrl.Instance.commonData.initVelocityX, CultureInfo.InvariantCulture), ySpeed, 0);
        t = EnemysPool.Instance.GetPooledObject(data.size);
        if (t != null)
        {
            t.GetComponent<EnemyObject>().Init(data);
            if (!isBossEnemy)
            {
                enemyAmount++;
                enemyNumAmount += data.num;
            }
            t.SetActive(true);
        }
    }
    public void createCoins(float num, Vector3 pos, bool extra)
    {
        // The coin value is num times coinsCountRate times the bonus of the current coin upgrade
        // level, and extra multiplies it by coinsExtraRate. cnt is that value rounded up.
        float rate = num * float.Parse(DataCtrl.Instance.commonData.coinsCountRate, CultureInfo.InvariantCulture) * DataCtrl.Instance.coinsUpgrades[DataCtrl.Instance.coinsUpgradeLv].bonus;
        if (extra)
        {
            rate *= (float.Parse(DataCtrl.Instance.commonData.coinsExtraRate, CultureInfo.InvariantCulture));
        }
        int cnt = Mathf.CeilToInt(rate);
        List<int[]> split = new List<int[]>();
        // A cnt of 5 or less drops that many small coins worth 1 each. Above 5, five coins drop:
        // one large worth 40%, two medium worth 20% each and two small worth 10% each, all rounded
        // up. For example, cnt 12 gives 5, 3, 3, 2 and 2.
        if (cnt <= 5)
        {
            for (int i = 0; i < cnt; i++)
            {
                split.Add(new int[] { 0, 1 });
            }
        }
        else
        {
            split.Add(new int[] { 2, Mathf.CeilToInt(cnt * 0.4f) });
            split.Add(new int[] { 1, Mathf.CeilToInt(cnt * 0.2f) });
            split.Add(new int[] { 1, Mathf.CeilToInt(cnt * 0.2f) });
            split.Add(new int[] { 0, Mathf.CeilToInt(cnt * 0.1f) });
            split.Add(new int[] { 0, Mathf.CeilToInt(cnt * 0.1f) });
        }
        for (int i = 0; i < split.Count; i++)
        {
            // split[i][0] is the coin size index and split[i][1] is its value.
            GameObject t = CoinsPool.Instance.GetPooledObject(split[i][0]);
            if (t != null)
            {
                CoinData data;
                data.coin = split[i][1];
                data.initPos = pos;
                data.hSpeed = new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(0f, 0.5f), 0);
                data.rSpeed = new Vector3(0, Random.Range(5f, 15f), 0);
                t.GetComponent<Coin>().Init(data);
                t.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Lowers the summed enemy number by killedNum and clamps it at 0; isClear resets it outright.
    /// </summary>
    public void SetEnemyNumKilled(float killedNum, bool isClear = false)
    {
        if (isClear)
        {
            enemyNumAmount = 0;
        }
        else
        {
            enemyNumAmount -= killedNum;

            if (enemyNumAmount <= 0)
            {
                enemyNumAmount = 0;
            }
        }
    }
    /// <summary>
    /// Lowers the live count by one, clamped at 0. The UI switches to boss progress when the count
    /// reaches 0 during BOSSREADY with enemySize 0, or when isClear resets it during BOSSREADY.
    /// </summary>
    public void SetEnemyKilled(bool isClear = false, int enemySize = 2)
    {
        if (isClear)
        {
            enemyAmount = 0;
            if (gameStatus == GameStatus.BOSSREADY)
            {
                GotoBossMode();
            }
        }
        else
        {
            enemyAmount--;

            if (enemyAmount <= 0)
            {
                enemyAmount = 0;
                //boss' ball has all destoryed.
                if (gameStatus == GameStatus.BOSSREADY && enemySize == 0)
                {
                    GotoBossMode();
                }
            }
        }
    }
    private void GotoBossMode()
    {
        GameObject.Find("Canvas").GetComponent<UICtrl>().ChangeProgressMode(true);
    }
    /// <summary>
    /// Stores the status and sets the time scale. GAMEPAUSE stops the emitter and freezes time at
    /// 0; the other statuses run at 1. GAMING also calls Emitter.SetBullets, and BOSSING marks
    /// bossMode as BOSSGAMGING.
    /// </summary>
    public void setStatus(GameStatus status)
    {
        gameStatus = status;
        if (gameStatus == GameStatus.GAMEPAUSE)
        {
            MoveEmitter(false, 0);
            Time.timeScale = 0;
            return;
        } else if (gameStatus == GameStatus.GAMEOVER)
        {
            MoveEmitter(false, 0);
            Time.timeScale = 1;
            return;
        } else if (gameStatus == GameStatus.GAMING)
        {
            emitter.GetComponent<Emitter>().SetBullets();
            Time.timeScale = 1;
        } else if (gameStatus == GameStatus.BOSSREADY)
        {
            Time.timeScale = 1;
        } else if (gameStatus == GameStatus.BOSSING)
        {
            bossMode = BossModeStatue.BOSSGAMGING;
            Time.timeScale = 1;
        }
    }
    public GameStatus GetStatus()
    {
        return gameStatus;
    }
    public BossModeStatue GetBossMode()
    {
        return bossMode;
    }
    public void SetBossMode(BossModeStatue bossModeStatue)
    {
        bossMode = bossModeStatue;
        
    }
    // Update is called once per frame
    void Update()
    {
        Vector3 desiredPosition = Vector3.zero;
        if (Input.GetMouseButton(0))
        {
            if (UtilsCtrl.Instance.IsPointerOverUIObject() == TouchedType.GAME)
            {
                // The first press in READY starts the intro animation and moves the status to
                // ANIMATION, so later presses no longer re-trigger it.
                if (gameStatus == GameStatus.READY)
                {
                    gameStatus = GameStatus.ANIMATION;
                    GameObject.Find("Canvas/StartObject").GetComponent<StartAminEvent>().AnimOut();
                }
                else if (gameStatus == GameStatus.GAMING
                    || gameStatus == GameStatus.BOSSREADY
                    || gameStatus == GameStatus.BOSSCOMMING
                    || gameStatus == GameStatus.BOSSING)
                {
                    // The pointer is converted to world space at the depth of this object's screen
                    // position, and only its x is passed to the emitter.
                    float MousePoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.x, screenPos.z)).x;
                    MoveEmitter(true, MousePoint);
                }
            } else if (UtilsCtrl.Instance.IsPointerOverUIObject() == TouchedType.PANEL)
            {
                GameObject.Find("Canvas/SkinsObject").GetComponent<SkinAnimEvent>().BtnSkins();
            }

        }
        if (Input.GetMouseButtonUp(0))
        {
            if (gameStatus == GameStatus.GAMING
                || gameStatus == GameStatus.BOSSREADY
                || gameStatus == GameStatus.BOSSCOMMING
                || gameStatus == GameStatus.BOSSING)
            {
                MoveEmitter(false, 0);
            } 
        }
        //Create Enemys
        if (gameStatus == GameStatus.GAMING
            && enemyNumAmount < DataCtrl.Instance.GetTotalEnemyNumLimit(GameObject.Find("Canvas").GetComponent<UICtrl>().GetCurrStage()) 
            && enemyAmount <= DataCtrl.Instance.GetMaxActiveLimit(GameObject.Find("Canvas").GetComponent<UICtrl>().GetCurrStage())
            && Time.time > nextEnemy)
        {
            // nextEnemy moves forward before the call, so a spawn rejected inside createEnemy
            // still waits a full interval.
            nextEnemy = Time.time + enemyInterval;
            createEnemy();
        }
        moon.transform.eulerAngles += moonAngle;
    }
}
