using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataTests
{
    [Fact]
    public void TablesLoadAndProgressComesBackAfterARestart()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".txt");
        DataCtrl data = new GameObject("DataCtrl").AddComponent<DataCtrl>();
        Assert.True(data.fireSpeeds.Count >= 3 && data.firePowers.Count >= 3 && data.coinsUpgrades.Count >= 3);
        Assert.Equal(4, data.bonusBalls.Count);
        Assert.NotEmpty(data.wisdomData.famous);
        data.coinsAmount = 321;
        data.bestScore = 99;
        data.firePowerLv = 2;
        data.currentScene = 1;
        data.sountOff = 1;
        data.WriteUserLocalData();

        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        DataCtrl again = new GameObject("DataCtrl").AddComponent<DataCtrl>();
        Assert.Equal(321, again.coinsAmount);
        Assert.Equal(99, again.bestScore);
        Assert.Equal(2, again.firePowerLv);
        Assert.Equal(1, again.currentScene);
        Assert.Equal(1, again.sountOff);
        File.Delete(PlayerPrefs.FilePath);
    }
}
