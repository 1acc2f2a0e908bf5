/*
 * Checks that the data tables load with at least three rows for each upgrade and four bonus balls,
 * and that coins, best score, vibration and sound saved before a restart are back afterwards.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataTests
{
    [Fact]
    public void TablesLoadAndProgressComesBackAfterARestart()
    {
        Play.Ready();
        DataCtrl data = DataCtrl.Instance;
        Assert.True(data.fireSpeeds.Count >= 3 && data.firePowers.Count >= 3 && data.coinsUpgrades.Count >= 3);
        Assert.Equal(4, data.bonusBalls.Count);
        Play.Ui.AddCoins(321, false);
        Play.Ui.AddScore(99);
        Play.Click("Canvas/StartObject/Settings/BtnSettings");
        Host.Wait(0.5f);
        Play.Click("Canvas/StartObject/Settings/BtnVibrate");
        Play.Click("Canvas/StartObject/Settings/BtnSound");
        Play.Ui.SaveData();

        Play.Restart();
        Assert.Equal("321", Play.Text("Canvas/Coins"));
        Assert.Equal("Best:99", Play.Text("Canvas/BestScore"));
        Assert.Equal(1, DataCtrl.Instance.vibrate);
        Assert.Equal(1, DataCtrl.Instance.sountOff);
        // A different DataCtrl instance shows that the values above were read back from storage
        // and not kept in the old object.
        Assert.NotSame(data, DataCtrl.Instance);
    }
}
