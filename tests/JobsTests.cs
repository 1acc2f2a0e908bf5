/*
 * Plays the game through its scenes, one test per player action, and checks game states, texts,
 * sounds and saved preferences. Every test starts from Play.Boot, Play.Ready or Play.Round. It
 * then moves the game on with Host.Step or Host.Wait, presses and releases the screen with
 * Host.Press and Host.Release, or clicks buttons by path with Play.Click. The tests share global
 * state such as PlayerPrefs and the best score posted to the board, and the assembly runs them one
 * at a time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing a player does, played through the real scenes.</summary>
public class JobsTests
{
    [Fact]
    public void BootShowsASayingThenLoadsTheGame()
    {
        Play.Boot();
        Assert.Contains(Play.Text("Canvas/Famous"), DataCtrl.Instance.wisdomData.famous);
        Assert.Null(GameObject.Find("ScriptsMgr"));
        // The game scene must be up within 2.2 seconds of waiting, so ScriptsMgr is found only
        // now.
        Host.Wait(2.2f);
        Assert.NotNull(GameObject.Find("ScriptsMgr"));
    }

    [Fact]
    public void ATouchOnTheFieldStartsTheRoundAndPanelsSlideAway()
    {
        Play.Ready();
        Assert.Equal(GameStatus.READY, Play.Game.GetStatus());
        // A press at y 100 held for 0.2 seconds must leave the game READY, while the one-step
        // press at y 1000 that follows starts it.
        Host.Press(540, 100);
        Host.Wait(0.2f);
        Host.Release();
        Assert.Equal(GameStatus.READY, Play.Game.GetStatus());
        Host.Press(540, 1000);
        Host.Step();
        Host.Release();
        // Right after the touch the state is ANIMATION and the upgrade panel's Animator is in
        // state 1. One second later the state is GAMING.
        Assert.Equal(GameStatus.ANIMATION, Play.Game.GetStatus());
        Assert.Equal(1, GameObject.Find("Canvas/StartObject/UpgradeObject").GetComponent<Animator>().state);
        Host.Wait(1);
        Assert.Equal(GameStatus.GAMING, Play.Game.GetStatus());
    }

    [Fact]
    public void HoldingSlidesTheCannonOnScreenAndFiresUntilRelease()
    {
        Play.Round();
        // Holding at x 0 for a second must carry the cannon to between x 2.5 and
        // screenEdge.leftBorder, with more than three bullets active and the shoot sound playing.
        // One second after release, both must be gone.
        Host.Press(0, 1000);
        Host.Wait(1);
        Transform cannon = Play.Game.emitter.transform;
        Assert.InRange(cannon.position.x, 2.5f, UtilsCtrl.Instance.screenEdge.leftBorder);
        Assert.True(Play.Active("Bullet").Count > 3);
        Assert.True(Play.Playing(AudioType.SHOOT));
        Host.Release();
        Host.Wait(1);
        Assert.Empty(Play.Active("Bullet"));
        Assert.False(Play.Playing(AudioType.SHOOT));
    }

    [Fact]
    public void BallsComeInFromAnEdgeAndBulletsTakeTheirNumbersDownToASplitAndABurst()
    {
        Play.Ready();
        Host.Press(540, 1000);
        // Steps until the first ball appears, then checks that it starts between 3.1 and 3.3 units
        // left or right of centre and shows a number.
        while (Play.Balls.Count == 0)
        {
            Host.Step();
        }
        Assert.InRange(Mathf.Abs(Play.Balls[0].transform.position.x), 3.1f, 3.3f);
        Assert.NotEmpty(Play.Balls[0].numObj.GetComponent<TextMesh>().text);
        Host.Release();
        EnemysPool.Instance.clear();

        // Play.Target(1, 6, …) places a ball at the centre that must show 5 after 0.3 seconds of
        // fire, with score and best score both at 1.
        Enemy ball = Play.Target(1, 6, new Vector3(0, 0, 0));
        Host.Press(540, 1000);
        Host.Wait(0.3f);
        Assert.Equal("5", ball.numObj.GetComponent<TextMesh>().text);
        Assert.Equal("1", Play.Text("Canvas/Score"));
        Assert.Equal("Best:1", Play.Text("Canvas/BestScore"));
        // Up to 60 more steps of fire must burst the ball, leaving exactly two balls that both
        // show 3.
        for (int frame = 0; frame < 60 && ball.gameObject.activeInHierarchy; frame++)
        {
            Host.Step();
        }
        Assert.False(ball.gameObject.activeInHierarchy);
        Assert.Equal(new[] { "3", "3" }, Play.Balls.Select(b => b.numObj.GetComponent<TextMesh>().text));
        Host.Release();
        EnemysPool.Instance.clear();

        // Bursting the Target(0, 1, …) ball must raise the vibration count by exactly one within
        // 0.6 seconds and leave Gold coins active.
        int vibrations = Handheld.vibrations;
        Play.Target(0, 1, new Vector3(0, 0, 0));
        Host.Press(540, 1000);
        Host.Wait(0.6f);
        Assert.Equal(vibrations + 1, Handheld.vibrations);
        Assert.NotEmpty(Play.Active("Gold"));

        // A device that writes numbers "1.000,25" reads the data's "1.5" and "0.25" the same: a first
        // ball's number stays within 1.5 times the fire rate, and bullets still reach a ball.
        Play.WithCommaDecimals(() =>
        {
            Play.Ready();
            Host.Press(540, 1000);
            for (int frame = 0; frame < 600 && Play.Balls.Count == 0; frame++)
            {
                Host.Step();
            }
            Assert.InRange(int.Parse(Play.Balls[0].numObj.GetComponent<TextMesh>().text), 1, DataCtrl.Instance.GetDps() * 1.5f);
            EnemysPool.Instance.clear();
            // No new press is made here, because the press from the start of this block is still
            // held and keeps firing.
            ball = Play.Target(1, 6, new Vector3(0, 0, 0));
            Host.Wait(0.3f);
            Assert.Equal("5", ball.numObj.GetComponent<TextMesh>().text);
        });
    }

    [Fact]
    public void CoinsFallenOnTheCannonAreTakenAndOthersVanish()
    {
        Play.Ready();
        // Coins dropped at x -2.5 before the round starts must still be there after 3.5 seconds
        // and be gone one second later.
        Play.Game.createCoins(10, new Vector3(-2.5f, -3, 0), false);
        Host.Wait(3.5f);
        Assert.NotEmpty(Play.Active("Gold"));
        Host.Wait(1);
        Assert.Empty(Play.Active("Gold"));
        Host.Press(540, 1000);
        Host.Wait(1);
        // With the round running, ten coins dropped at x 0 fall on the cannon and the coin text
        // must read 3.
        Play.Game.createCoins(10, new Vector3(0, -3, 0), false);
        Host.Wait(1);
        Assert.Equal("3", Play.Text("Canvas/Coins"));
    }

    [Fact]
    public void AfterTheSetBallsTheBossComesThrowsBallsAndBeatenTheNextStageBegins()
    {
        // Seed 6: no ball falls on the cannon before the checks below.
        Play.Ready(6);
        // With ballsToBossStage at 2, the stage bar must read 0.50 one second in. bossLifeRate1 is
        // set as a string.
        DataCtrl.Instance.commonData.ballsToBossStage = 2;
        DataCtrl.Instance.commonData.bossLifeRate1 = "1";
        Host.Press(540, 1000);
        Host.Step();
        Host.Release();
        Host.Wait(1);
        Assert.Equal("0.50", GameObject.Find("Canvas/StageBar").GetComponent<Image>().fillAmount.ToString("0.00"));
        Host.Wait(2);
        Assert.Equal(GameStatus.BOSSREADY, Play.Game.GetStatus());
        // Clearing the field in BOSSREADY must switch the state to BOSSCOMMING at once, with the
        // warning shown, warning and boss music playing, and the progress text at 8/8.
        EnemysPool.Instance.clear();
        Assert.Equal(GameStatus.BOSSCOMMING, Play.Game.GetStatus());
        Assert.NotNull(GameObject.Find("Canvas/Warning"));
        Assert.True(Play.Playing(AudioType.WARNING) && Play.Playing(AudioType.BGMBOSS));
        Assert.Equal("8/8", Play.Text("Canvas/Progress"));
        // After 3.1 seconds the boss must be fighting at y 3.5 with the warning gone. After 3 more
        // seconds exactly one thrown ball is on the field.
        Host.Wait(3.1f);
        Assert.Equal(GameStatus.BOSSING, Play.Game.GetStatus());
        Assert.Equal(3.5f, Play.Boss.transform.position.y, 2);
        Assert.Null(GameObject.Find("Canvas/Warning"));
        Host.Wait(3);
        Assert.Single(Play.Balls);
        // Holding at Play.ScreenX(0.9f) for 2 seconds must beat the boss: the state returns to
        // GAMING, "Stage:2" shows, the life bar goes, normal music plays and the boss rises above
        // y 6.
        Host.Press(Play.ScreenX(0.9f), 1000);
        Host.Wait(2);
        Assert.Equal(GameStatus.GAMING, Play.Game.GetStatus());
        Assert.Equal("Stage:2", Play.Text("Canvas/Progress"));
        Assert.Null(GameObject.Find("Canvas/LifeBar"));
        Assert.True(Play.Playing(AudioType.BGMNORMAL));
        Assert.True(Play.Boss.transform.position.y > 6);
    }

    /// <summary>Plays without firing until the frame in which a ball lands on the cannon.</summary>
    static void WaitForAHit()
    {
        // Stops as soon as the state leaves GAMING. After 1800 steps without a hit it stops
        // anyway, and the callers' state checks then fail.
        for (int i = 0; i < 1800 && Play.Game.GetStatus() == GameStatus.GAMING; i++)
        {
            Host.Step();
        }
    }

    [Fact]
    public void AHitOffersARevivingAdThatClearsTheField()
    {
        Play.Round();
        WaitForAHit();
        // A first hit pauses the game with only the revive button. BtnNoThanks is not there yet,
        // and the countdown sound plays.
        Assert.Equal(GameStatus.GAMEPAUSE, Play.Game.GetStatus());
        Assert.NotNull(GameObject.Find("OverPanel/Pause/BtnRevive"));
        Assert.Null(GameObject.Find("OverPanel/Pause/BtnNoThanks"));
        Assert.True(Play.Playing(AudioType.UICOUNTDOWN));
        Play.Click("OverPanel/Pause/BtnRevive");
        // One step after the revive click, play resumes with no balls, no over panel, normal music
        // and no countdown.
        Host.Step();
        Assert.Equal(GameStatus.GAMING, Play.Game.GetStatus());
        Assert.Empty(Play.Balls);
        Assert.Null(GameObject.Find("OverPanel"));
        Assert.True(Play.Playing(AudioType.BGMNORMAL));
        Assert.False(Play.Playing(AudioType.UICOUNTDOWN));
    }

    [Fact]
    public void GameOverShowsTheRoundsCoinsDoublesThemByAdAndRestarts()
    {
        Play.Round();
        Play.Game.createCoins(10, new Vector3(0, -3, 0), false);
        WaitForAHit();
        // BtnNoThanks must be there 3.1 seconds after the hit, and the game must be over 3 seconds
        // later without any click.
        Host.Wait(3.1f);
        Assert.NotNull(GameObject.Find("OverPanel/Pause/BtnNoThanks"));
        Host.Wait(3);
        Assert.Equal(GameStatus.GAMEOVER, Play.Game.GetStatus());
        // createCoins(10, …) at x 0 shows 3 coins, as in the coin test, and that total is already
        // in COINSAMOUNT. Doubling must then turn 3 into 6 on the panel and in PlayerPrefs.
        Assert.Equal("3", Play.Text("OverPanel/Over/Coins"));
        Assert.Equal(3, PlayerPrefs.GetInt(DataObject.COINSAMOUNT));
        Assert.Equal(Play.Text("Canvas/Score"), PlayerPrefs.GetInt(DataObject.BESTSCORE).ToString());
        Play.Click("OverPanel/Over/BtnDouble");
        Host.Step();
        Assert.Equal("6", Play.Text("OverPanel/Over/Coins"));
        Assert.Equal(6, PlayerPrefs.GetInt(DataObject.COINSAMOUNT));
        Play.Click("OverPanel/Over/BtnRestart");
        Host.Wait(1.5f);
        Assert.Equal(GameStatus.READY, Play.Game.GetStatus());
        Assert.Equal("6", Play.Text("Canvas/Coins"));
        Assert.Equal("0", Play.Text("Canvas/Score"));
    }

    [Fact]
    public void UpgradesShowLevelValueAndCostAndSpendCoins()
    {
        Play.Boot();
        // The coins are written to PlayerPrefs and the scene is restarted, so the game reads 60
        // coins from storage.
        PlayerPrefs.SetInt(DataObject.COINSAMOUNT, 60);
        PlayerPrefs.Save();
        Play.Restart();
        const string panel = "Canvas/StartObject/UpgradeObject/";
        Assert.Equal(Color.green, GameObject.Find(panel + "Tab1").GetComponent<Image>().color);
        Assert.Equal("LV:0 8 10", Play.Text(panel + "Lv") + " " + Play.Text(panel + "Value") + " " + Play.Text(panel + "Cost"));
        Play.Click(panel + "BtnUpgrade");
        // Level 0 shows value 8 at cost 10. One upgrade spends the 10, leaving 60 − 10 = 50 coins,
        // and shows level 1, value 10 and cost 50, with FIRESPEEDLV saved as 1.
        Assert.Equal("LV:1 10 50", Play.Text(panel + "Lv") + " " + Play.Text(panel + "Value") + " " + Play.Text(panel + "Cost"));
        Assert.Equal("50", Play.Text("Canvas/Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt(DataObject.FIRESPEEDLV));
        Play.Click(panel + "Tab2");
        Assert.Equal("Power", Play.Text(panel + "Desc"));
        Assert.True(GameObject.Find(panel + "BtnUpgrade").GetComponent<Button>().interactable);
        // On the fourth tab the description reads "Comming soon" and the upgrade button is not
        // interactable.
        Play.Click(panel + "Tab4");
        Assert.Equal("Comming soon", Play.Text(panel + "Desc"));
        Assert.False(GameObject.Find(panel + "BtnUpgrade").GetComponent<Button>().interactable);
    }

    [Fact]
    public void SettingsOpenAndCloseAgainAndToggleVibrationAndSound()
    {
        Play.Ready();
        const string settings = "Canvas/StartObject/Settings/";
        // Toggling vibration on two openings of the settings must show vibrateOff and then
        // vibrate, so VIBRATE ends back at 0.
        for (int open = 0; open < 2; open++)
        {
            Play.Click(settings + "BtnSettings");
            Host.Wait(0.5f);
            Play.Click(settings + "BtnVibrate");
            Assert.Equal(open == 0 ? "vibrateOff" : "vibrate", GameObject.Find(settings + "BtnVibrate").GetComponent<Image>().sprite.name);
            Play.Click(settings + "BtnSettings");
            Host.Wait(0.5f);
        }
        Assert.Equal(0, PlayerPrefs.GetInt(DataObject.VIBRATE));
        Play.Click(settings + "BtnSettings");
        Host.Wait(0.5f);
        // Sound off must stop the normal music and save SOUNDOFF as 1, and turning sound on again
        // must restart the music.
        Play.Click(settings + "BtnSound");
        Assert.False(Play.Playing(AudioType.BGMNORMAL));
        Assert.Equal(1, PlayerPrefs.GetInt(DataObject.SOUNDOFF));
        Play.Click(settings + "BtnSound");
        Assert.True(Play.Playing(AudioType.BGMNORMAL));
    }

    [Fact]
    public void ASkinChangesTheSceneIsSavedAndTheBackdropClosesTheView()
    {
        Play.Ready();
        Play.Click("Canvas/BtnSkins");
        Play.Click("Canvas/SkinsObject/Skin2");
        // Skin 2 must set the background sprite to bg2, show Theme2 instead of Theme0, save 2 as
        // CURRENTSCENE and play WCMAN.
        Assert.Equal("bg2", GameObject.Find("Background").GetComponent<SpriteRenderer>().sprite.name);
        Assert.NotNull(GameObject.Find("Background/Theme2"));
        Assert.Null(GameObject.Find("Background/Theme0"));
        Assert.Equal(2, PlayerPrefs.GetInt(DataObject.CURRENTSCENE));
        Assert.True(Play.Playing(AudioType.WCMAN));
        // A press at y 1400 on the backdrop must close the skins view within 0.5 seconds without
        // starting the round.
        Host.Press(540, 1400);
        Host.Step();
        Host.Release();
        Host.Wait(0.5f);
        Assert.Null(GameObject.Find("Canvas/SkinsObject"));
        Assert.Equal(GameStatus.READY, Play.Game.GetStatus());
    }

    [Fact]
    public void TheRankButtonSignsInThenShowsTheBoardWithTheBestScore()
    {
        Play.Ready();
        // Signing out first makes the first rank click go through sign-in, so that the second
        // click shows the board.
        if (GameManager.Instance.Authenticated)
        {
            GameManager.Instance.SignOut();
        }
        Play.Ui.AddScore(1000000);
        Play.Ui.SaveData();
        string output = Play.Captured(() =>
        {
            Play.Click("Canvas/BtnRank");
            Play.Click("Canvas/BtnRank");
            GameManager.Instance.ShowAchievementsUI();
            GameManager.Instance.CaptureScreenshot();
        });
        Assert.Contains("Login successful!", output);
        // The board holds the best score posted in this process, which other tests may have raised.
        string board = output.Substring(output.IndexOf("Leaderboard"));
        Assert.True(long.Parse(board.Split("1. Player ")[1].Split('\n')[0]) >= 1000000);
        Assert.Contains("chievements", output);
        Assert.Contains("Captured screen", output);
        GameManager.Instance.SignOut();
        Assert.False(GameManager.Instance.Authenticated);
    }

    [Fact]
    public void SoundsFollowTheSoundSetting()
    {
        Play.Ready();
        Assert.True(Play.Playing(AudioType.BGMNORMAL));
        Play.Click("Canvas/StartObject/Settings/BtnSettings");
        Host.Wait(0.5f);
        // With sound off, a tab click must not play UISELECT and the normal music stays stopped.
        // With sound on, both must play, and UISELECT must have ended 0.5 seconds later.
        Play.Click("Canvas/StartObject/Settings/BtnSound");
        Host.Wait(0.5f);
        Play.Click("Canvas/StartObject/UpgradeObject/Tab2");
        Assert.False(Play.Playing(AudioType.UISELECT) || Play.Playing(AudioType.BGMNORMAL));
        Play.Click("Canvas/StartObject/Settings/BtnSound");
        Play.Click("Canvas/StartObject/UpgradeObject/Tab3");
        Assert.True(Play.Playing(AudioType.UISELECT) && Play.Playing(AudioType.BGMNORMAL));
        Host.Wait(0.5f);
        Assert.False(Play.Playing(AudioType.UISELECT));
    }

    [Fact]
    public void TheFpsCounterShowsTheFrameRate()
    {
        Play.Ready();
        Host.Wait(1);
        // The text after its first five characters is parsed as a float in the current culture and
        // must lie between 59 and 61.
        Assert.InRange(float.Parse(Play.Text("Canvas/FPS").Substring(5)), 59f, 61f);
    }
}
