/*
 * Drives the in-game HUD: score, best score, coins, the stage progress bar and the boss life bar,
 * plus the themed scene objects chosen by the saved scene index. Awake reads saved values from
 * DataCtrl. AddScore and AddCoins update in-memory totals, which SaveData copies back and
 * persists. ChangeProgressMode switches between normal and boss phases, and Update starts the boss
 * once the warning has shown for bossStageInitCD seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UICtrl : MonoBehaviour
{

    public Text gameScore;
    public Text gameBestScore;
    public Text gameCoins;

    public GameObject background;
    public Image lifeBar;
    public Image stageBar;

    public Text progressText;
    public GameObject warning;

    public GameObject[] themes;
    public GameObject[] effects;
    public Sprite[] bgSprites;
    public GameObject[] fronts;

    private float scoreCount;
    private int coinsCount;
    private int bestScore;
    private int currStage = 1;
    private int currCoins;

    private int bossInitCd;
    private float timeWarning;

    void Awake()
    {
        bestScore = DataCtrl.Instance.bestScore;
        gameScore.text = scoreCount.ToString();
        gameBestScore.text = "Best:" + bestScore;

        coinsCount = DataCtrl.Instance.coinsAmount;
        gameCoins.text = coinsCount.ToString();

        // currentScene indexes four parallel arrays; unassigned entries are skipped, but each
        // array needs an element at that index.
        if (bgSprites[DataCtrl.Instance.currentScene])
        {
            background.GetComponent<SpriteRenderer>().sprite = bgSprites[DataCtrl.Instance.currentScene];
        }

        if (themes[DataCtrl.Instance.currentScene])
        {
            themes[DataCtrl.Instance.currentScene].SetActive(true);
        }

        if (effects[DataCtrl.Instance.currentScene])
        {
            effects[DataCtrl.Instance.currentScene].SetActive(true);
        }

        if (fronts[DataCtrl.Instance.currentScene])
        {
            fronts[DataCtrl.Instance.currentScene].SetActive(true);
        }

        lifeBar.gameObject.SetActive(false);
        stageBar.gameObject.SetActive(true);
        stageBar.fillAmount = 0;
        progressText.text = "Stage:" + currStage;
    }

    public void AddScore(float scoreAdd)
    {
        scoreCount += scoreAdd;
        // Score accumulates as a float and is shown rounded up, so 12.1 displays as 13.
        int textScore = Mathf.CeilToInt(scoreCount);
        gameScore.text = textScore.ToString();

        // Scale is reset first so that a new pulse starts from 1 even while an earlier one is
        // still running; the pulse goes to 1.2 and back in 0.04 s.
        gameScore.transform.localScale = Vector3.one;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(gameScore.transform.DOScale(1.2f, 0.02f));
        sequence.Append(gameScore.transform.DOScale(1f, 0.02f));
        sequence.Play();

        // Best score is raised only in memory here; SaveData persists it.
        if (bestScore < textScore)
        {
            bestScore = textScore;
            gameBestScore.text = "Best:" + bestScore;
        }
    }
    public void AddCoins(int coinsAdd, bool isGaming = true)
    {
        coinsCount += coinsAdd;
        gameCoins.text = coinsCount.ToString();
        if (isGaming)
        {
            // currCoins counts only coins earned in play, apart from the saved total.
            currCoins += coinsAdd;
        }
    }
    public int GetCurrCoins()
    {
        return currCoins;
    }

    public void SaveData()
    {
        DataCtrl.Instance.bestScore = bestScore;
        DataCtrl.Instance.coinsAmount = coinsCount;
        DataCtrl.Instance.WriteUserLocalData();
        GameManager.Instance.PostToLeaderboard(Mathf.CeilToInt(scoreCount));
    }

    public void RefreshStage(int enemyTotal)
    {
        // Multiplying by 1f forces float division: 30 enemies out of 120 gives a fill of 0.25.
        stageBar.fillAmount = enemyTotal * 1f / DataCtrl.Instance.commonData.ballsToBossStage;
    }
    /// <summary>
    /// 更改到Boss 阶段状态
    /// </summary>
    public void ChangeProgressMode(bool isToBossMode)
    {
        if (isToBossMode == true)
        {
            AudioCtrl.Instance.PlayBgm(AudioType.BGMBOSS);
            GameObject.Find("ScriptsMgr").GetComponent<MyGame>().setStatus(GameStatus.BOSSCOMMING);
            AudioCtrl.Instance.PlaySfx(AudioType.WARNING);
            warning.SetActive(true);
            bossInitCd = DataCtrl.Instance.commonData.bossStageInitCD;
            timeWarning = Time.time;
            lifeBar.gameObject.SetActive(true);
            // The boss is set up with the stage being fought, and currStage then moves on, so the
            // stage label shown after the boss shows the next stage.
            GameObject.Find("BossObject").GetComponent<BossCtrl>().Init(currStage);
            currStage++;
        }
        else
        {
            AudioCtrl.Instance.PlayBgm(AudioType.BGMNORMAL);
            GameObject.Find("ScriptsMgr").GetComponent<MyGame>().SetBossMode(BossModeStatue.UNREADY);
            GameObject.Find("ScriptsMgr").GetComponent<MyGame>().setStatus(GameStatus.GAMING);
            lifeBar.gameObject.SetActive(false);
            stageBar.fillAmount = 0;
            progressText.text = "Stage:" + currStage;
        }
    }
    public void RefreshLife(float currLife, float totalLife)
    {
        // The label shows life rounded to whole numbers, so 149.6 of 300 reads 150/300.
        lifeBar.fillAmount = currLife / totalLife;
        progressText.text = Mathf.RoundToInt(currLife) + "/" + Mathf.RoundToInt(totalLife);
    }

    void Update()
    {
        // Hiding the warning here also stops this branch from running again until the next boss
        // phase.
        if (warning.activeInHierarchy == true && (Time.time - timeWarning) >= bossInitCd)
        {
            AudioCtrl.Instance.StopSfx(AudioType.WARNING);
            warning.SetActive(false);
            EnemysPool.Instance.clear();
            GameObject.Find("BossObject").GetComponent<BossCtrl>().StartBossing();
        }
    }
    public int GetCurrStage()
    {
        return currStage;
    }
}
