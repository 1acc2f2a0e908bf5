/*
 * Checks the game's rules by driving the real scenes: each test first boots, readies or starts a
 * round through Play, which resets the test prefs file, the seed and the scene, then calls the
 * game's controllers directly or simulates touches and frames through Host, and asserts on status,
 * UI text, pooled objects and console output. The helpers at the end drop coins or a ball on
 * demand and play frames while clearing pooled balls each frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Path prefix of the upgrade panel, shared by the lookups in the upgrade test.
    /// </summary>
    const string Upgrade = "Canvas/StartObject/UpgradeObject/";

    [Fact]
    public void FireSpeedAboveTheMaxFiresTwoBulletsInSomeVolleys()
    {
        // Seed 6: no ball falls on the cannon before the checks below.
        Play.Ready(6);
        // Level 4 is written both to prefs and to the live DataCtrl field before the round starts;
        // the test name treats it as above the max fire speed.
        PlayerPrefs.SetInt(DataObject.FIRESPEEDLV, 4);
        DataCtrl.Instance.fireSpeedLv = 4;
        // The same touch that Play.Round makes, done by hand here because the level must be set
        // between READY and the round's start.
        Host.Press(540, 1000);
        Host.Step();
        Host.Release();
        Host.Wait(1);
        // Holds fire above world x 0; the half-second wait lets firing begin before volleys are
        // counted.
        Host.Press(Play.ScreenX(0), 1000);
        Host.Wait(0.5f);
        List<int> volleys = new List<int>();
        // Bullets already flying are marked as seen so they don't count as a volley.
        HashSet<GameObject> seen = new HashSet<GameObject>(Play.Active("Bullet"));
        for (int frame = 0; frame < 120; frame++)
        {
            Host.Step();
            List<GameObject> now = Play.Active("Bullet");
            // Bullets that were not active on the previous frame make up this frame's volley;
            // frames with no new bullets add nothing.
            int fresh = now.Count(b => !seen.Contains(b));
            if (fresh > 0)
            {
                volleys.Add(fresh);
            }
            // Seen is replaced rather than grown, so a pooled bullet that deactivates and is
            // reused later counts as new again.
            seen = new HashSet<GameObject>(now);
        }
        Host.Release();
        // Speed 8 + 8 = 16 a second in fsMax = 12 volleys (a volley every 5 or 6 frames as the clock
        // rounds): 4 of every 12 volleys carry two bullets.
        Assert.InRange(volleys.Count, 20, 24);
        // The first 12 volleys are one fsMax cycle: 8 single and 4 double give 8 + 8 = 16 bullets.
        Assert.Equal(16, volleys.Take(12).Sum());
        Assert.Equal(new[] { 1, 2 }, volleys.Distinct().OrderBy(n => n));
    }

    [Fact]
    public void CoinsAreSplitByTheirTotal()
    {
        Play.Ready();
        // Totals num * coinsCountRate 0.3 * bonus 1, rounded up: 16 gives 5, 19 gives 6.
        Assert.Equal(new[] { "CoinS 1", "CoinS 1", "CoinS 1", "CoinS 1", "CoinS 1" }, DroppedCoins(16));
        // Entries sort as strings, so CoinL comes before CoinM before CoinS; 19 mixes prefabs
        // where 16 gives only small coins.
        Assert.Equal(new[] { "CoinL 3", "CoinM 2", "CoinM 2", "CoinS 1", "CoinS 1" }, DroppedCoins(19));
    }

    [Fact]
    public void ASplitMakesTwoSmallerHalvesLiftedByTheirHeight()
    {
        Play.Ready();
        // Splits a size-2 ball of 7 at height 2; the checks below expect two medium halves showing
        // 4, moving apart at 1.2 and rising at 0.5.
        Play.Game.splitEnemy(new Vector3(1, 2, 0), 7, 2, false);
        List<Enemy> high = Play.Balls;
        Assert.Equal(2, high.Count);
        Assert.All(high, e => Assert.Equal("BallM(Clone)", e.transform.parent.name));
        Assert.All(high, e => Assert.Equal("4", e.numObj.GetComponent<TextMesh>().text));
        Assert.Equal(new[] { -1.2f, 1.2f }, high.Select(e => e.GetComponent<Rigidbody>().velocity.x).OrderBy(x => x));
        Assert.All(high, e => Assert.Equal(0.5f, e.GetComponent<Rigidbody>().velocity.y));

        // Cleared so the second split's halves are counted alone.
        EnemysPool.Instance.clear();
        // Lower, at y -1.3, a size-1 split gives small halves rising at 2.0, compared to 4
        // decimals, so the lift depends on where the split happens.
        Play.Game.splitEnemy(new Vector3(1, -1.3f, 0), 7, 1, false);
        Assert.Equal(2, Play.Balls.Count);
        Assert.All(Play.Balls, e => Assert.Equal("BallS(Clone)", e.transform.parent.name));
        Assert.All(Play.Balls, e => Assert.Equal(2.0f, e.GetComponent<Rigidbody>().velocity.y, 4));
    }

    [Fact]
    public void BossModeStartsWhenTheLastSmallBallDiesOrTheFieldIsCleared()
    {
        Play.Round();
        MyGame game = Play.Game;
        // Emptying the field while GAMING must leave the status alone; the same clear in
        // BOSSREADY, at the end, starts the boss.
        EnemysPool.Instance.clear();
        Assert.Equal(GameStatus.GAMING, game.GetStatus());
        game.setStatus(GameStatus.BOSSREADY);
        // Two balls live: a small one dies, then a medium one (the last, but it splits).
        game.splitEnemy(new Vector3(1, 2, 0), 4, 1, false);
        game.SetEnemyKilled(false, 0);
        Assert.Equal(GameStatus.BOSSREADY, game.GetStatus());
        // The second argument is the size of the ball killed; the medium ball's death leaves
        // status unchanged because it splits.
        game.SetEnemyKilled(false, 1);
        Assert.Equal(GameStatus.BOSSREADY, game.GetStatus());
        game.splitEnemy(new Vector3(1, 2, 0), 4, 1, false);
        game.SetEnemyKilled(false, 0);
        Assert.Equal(GameStatus.BOSSREADY, game.GetStatus());
        // Only this last small death, with no balls left, moves the status on.
        game.SetEnemyKilled(false, 0);
        Assert.Equal(GameStatus.BOSSCOMMING, game.GetStatus());

        game.setStatus(GameStatus.BOSSREADY);
        EnemysPool.Instance.clear();
        Assert.Equal(GameStatus.BOSSCOMMING, game.GetStatus());
    }

    [Fact]
    public void StageLimitsStopGrowingAtTheirStage()
    {
        Play.Boot();
        DataCtrl data = DataCtrl.Instance;
        // Each limit grows up to its stage (5 for the total, 3 for the active count) and stays
        // equal at the later stages checked.
        Assert.True(data.GetTotalEnemyNumLimit(4) < data.GetTotalEnemyNumLimit(5));
        Assert.Equal(data.GetTotalEnemyNumLimit(5), data.GetTotalEnemyNumLimit(6));
        Assert.Equal(data.GetTotalEnemyNumLimit(5), data.GetTotalEnemyNumLimit(9));
        Assert.True(data.GetMaxActiveLimit(2) < data.GetMaxActiveLimit(3));
        Assert.Equal(data.GetMaxActiveLimit(3), data.GetMaxActiveLimit(4));
        Assert.Equal(data.GetMaxActiveLimit(3), data.GetMaxActiveLimit(7));
    }

    [Fact]
    public void NumbersFromAThousandAreShortened()
    {
        Play.Ready();
        Assert.Equal("999", UtilsCtrl.Instance.FormatNum(999));
        // Shortening starts at exactly 1000 and keeps three significant digits.
        Assert.Equal("1.00k", UtilsCtrl.Instance.FormatNum(1000));
        Assert.Equal("10.0k", UtilsCtrl.Instance.FormatNum(10000));
    }

    [Fact]
    public void NoInterstitialWithoutARegisterDate()
    {
        Play.Ready();
        // Deletes any register date saved during boot, so the check runs with none.
        PlayerPrefs.DeleteAll();
        Assert.False(UtilsCtrl.Instance.CanShowInstAds());
    }

    [Fact]
    public void ScoresArePostedOnlySignedInAndNotBelowTheBestPosted()
    {
        Play.Boot();
        GameManager gm = GameManager.Instance;
        // Captured collects what the sign-in and posting calls print to the console.
        string log = Play.Captured(() =>
        {
            // Other tests may have signed in and posted scores, all far below these.
            if (gm.Authenticated)
            {
                gm.SignOut();
            }
            // Posted before signing in, so this huge score must not appear among the reports.
            gm.PostToLeaderboard(2000000001);
            gm.Authenticate();
            gm.PostToLeaderboard(1000000000);
            // An equal score is posted again, while 999999999 is below the best posted and must be
            // dropped.
            gm.PostToLeaderboard(1000000000);
            gm.PostToLeaderboard(999999999);
            gm.ShowLeaderboardUI();
            gm.SignOut();
        });
        // Trim removes any carriage return left by the split.
        string[] lines = log.Split('\n').Select(l => l.Trim()).ToArray();
        // Signing in posts the saved best (0 here, maybe below what others posted): only the big ones count.
        long[] posted = lines.Where(l => l.StartsWith("PlayGamesPlatform: reported ")).Select(l => long.Parse(l.Split(' ')[2])).ToArray();
        Assert.Equal(new long[] { 1000000000, 1000000000 }, posted.Where(n => n > 0));
        // The leaderboard view prints its ranking, with the posted best first.
        Assert.Contains("1. Player 1000000000", lines);
    }

    [Fact]
    public void TheBossShieldsItsEffectsEndAndBeatenItGivesTheNextStage()
    {
        Play.Round();
        Play.Game.setStatus(GameStatus.BOSSREADY);
        EnemysPool.Instance.clear();
        // Fire is held back so the boss takes no damage while entering; past bossStageInitCD the
        // boss must be fighting.
        Run(DataCtrl.Instance.commonData.bossStageInitCD + 0.1f, false);
        Assert.Equal(GameStatus.BOSSING, Play.Game.GetStatus());
        ParticlePool particles = ParticlePool.Instance;
        // Before any damage, the progress text holds the boss's full life.
        string fullLife = Play.Text("Canvas/Progress");

        RunUntil(() => particles.particleShield.activeSelf, false);
        // Firing for 1.5 s while shielded must leave the life text unchanged.
        Run(1.5f, true);
        Assert.Equal(fullLife, Play.Text("Canvas/Progress"));
        RunUntil(() => !particles.particleShield.activeSelf, false);
        Run(1, true);
        Assert.NotEqual(fullLife, Play.Text("Canvas/Progress"));

        // Bonus balls worth 1 (ice, mad, double) hover above the cannon; each takes one bullet.
        for (int id = 1; id <= 3; id++)
        {
            // Ids 1 to 3 are the bonus kinds whose effects are listed below in the same order.
            EnemyData data = new EnemyData { num = 1, enemyId = id, isBossEnemy = true, moveDis = 100, initPos = new Vector3(0, 0, 0) };
            GameObject ball = EnemysPool.Instance.GetPooledObject(1);
            ball.GetComponent<EnemyObject>().Init(data);
            ball.SetActive(true);
        }
        Func<bool>[] effects = { () => particles.particleIce.activeSelf, Play.Boss.IsMad, Play.Boss.IsDouble };
        float[] start = new float[3], end = new float[3];
        Host.Press(Play.ScreenX(0), 1000);
        // Stops once all three ends are recorded, or after 600 frames.
        for (int frame = 0; frame < 600 && end.Contains(0); frame++)
        {
            Host.Step();
            // Once every effect has started, fire stops and balls are cleared so the effects run
            // out undisturbed.
            if (start.All(t => t > 0))
            {
                Host.Release();
                EnemysPool.Instance.clear();
            }
            for (int i = 0; i < 3; i++)
            {
                // A time of 0 marks an effect not yet seen to start or end.
                if (start[i] == 0 && effects[i]())
                {
                    start[i] = Time.time;
                }
                if (start[i] > 0 && end[i] == 0 && !effects[i]())
                {
                    end[i] = Time.time;
                }
            }
        }
        for (int i = 0; i < 3; i++)
        {
            // Each measured duration must match its bonus ball's time to one decimal place.
            Assert.Equal(DataCtrl.Instance.bonusBalls[i + 1].time, end[i] - start[i], 1);
        }

        // Fires until the boss is beaten and play returns to GAMING.
        RunUntil(() => Play.Game.GetStatus() == GameStatus.GAMING, true);
        Assert.Equal(GameStatus.GAMING, Play.Game.GetStatus());
        Assert.Equal("Stage:2", Play.Text("Canvas/Progress"));
        Assert.False(Play.Ui.lifeBar.gameObject.activeSelf);
    }

    [Fact]
    public void UpgradesAreDisabledWithoutCoinsAndAtTheTopLevel()
    {
        Play.Ready();
        Button button = GameObject.Find(Upgrade + "BtnUpgrade").GetComponent<Button>();
        // With no coins the button is disabled, and a click on it changes neither coins nor level.
        Assert.False(button.interactable);
        Play.Click(Upgrade + "BtnUpgrade");
        Assert.Equal("0", Play.Text("Canvas/Coins"));
        Assert.Equal("LV:0", Play.Text(Upgrade + "Lv"));

        Play.Ui.AddCoins(1000, false);
        Play.Ui.SaveData();
        Play.Click(Upgrade + "Tab1");
        for (int i = 0; i < 5; i++)
        {
            Play.Click(Upgrade + "BtnUpgrade");
        }
        // Speed levels 0..4 cost 10 + 50 + 120 + 250; the fifth click finds the top level.
        Assert.Equal("LV:4", Play.Text(Upgrade + "Lv"));
        // 1000 less the 430 spent on four levels leaves 570.
        Assert.Equal("570", Play.Text("Canvas/Coins"));
        Assert.False(button.interactable);
    }

    [Fact]
    public void TheSecondHitEndsTheRound()
    {
        Play.Round();
        OverPanel over = GameObject.Find("Canvas/StartObject/OverPanel").GetComponent<OverPanel>();
        // The first hit pauses with a revive offer; reviving returns to GAMING after half a
        // second.
        HitCannon();
        Assert.Equal(GameStatus.GAMEPAUSE, Play.Game.GetStatus());
        Play.Click("Canvas/StartObject/OverPanel/Pause/BtnRevive");
        Host.Wait(0.5f);
        Assert.Equal(GameStatus.GAMING, Play.Game.GetStatus());

        // The second hit offers no revive: the over view shows and the pause view is hidden.
        HitCannon();
        Assert.Equal(GameStatus.GAMEOVER, Play.Game.GetStatus());
        Assert.True(over.overObj.activeInHierarchy);
        Assert.False(over.pauseObj.activeInHierarchy);
    }

    /// <summary>Coins that a total of num drops in the air, as prefab name and worth, large to small.</summary>
    static string[] DroppedCoins(float num)
    {
        // Cleared first so only the coins from this drop are listed.
        CoinsPool.Instance.clear();
        Play.Game.createCoins(num, new Vector3(2, 3, 0), false);
        // Name without "(Clone)" plus worth, sorted as strings, so equal coins sit together.
        return Play.Active("Gold").Select(c => c.name.Replace("(Clone)", "") + " " + c.GetComponent<Coin>().GetCoins())
            .OrderBy(s => s).ToArray();
    }

    static void HitCannon()
    {
        GameObject emitter = GameObject.Find("Emitter");
        // A size-0 ball of 5 placed at the emitter's position; one frame lets the game react to
        // it.
        GameObject ball = EnemysPool.Instance.GetPooledObject(0);
        ball.GetComponent<EnemyObject>().Init(new EnemyData { num = 5, initPos = emitter.transform.position });
        ball.SetActive(true);
        Host.Step();
    }

    /// <summary>Plays on, holding fire above the middle if fire, the boss's thrown balls cleared away each frame.</summary>
    static void Run(float seconds, bool fire)
    {
        // With no condition, RunUntil plays out the whole time.
        RunUntil(null, fire, seconds);
    }

    static void RunUntil(Func<bool> done, bool fire, float seconds = 60)
    {
        if (fire)
        {
            Host.Press(Play.ScreenX(0), 1000);
        }
        // Frame count is seconds over the frame time, rounded; a condition stops the loop early.
        for (int frame = 0; frame < Mathf.RoundToInt(seconds / Host.frameTime) && (done == null || !done()); frame++)
        {
            Host.Step();
            EnemysPool.Instance.clear();
        }
        Host.Release();
        // With a condition, fails if it still isn't met when time runs out; with none, always
        // passes.
        Assert.True(done == null || done());
    }
}
