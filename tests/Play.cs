using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>A player at the real scenes that the start builds: fresh progress in a file of the tests' own
/// (never the player's), a fixed seed, then touches, clicks and time.</summary>
static class Play
{
    public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId + ".txt");

    /// <summary>Plays on a device whose numbers are written "1.000,25", as many languages write them.</summary>
    public static void WithCommaDecimals(System.Action act)
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            act();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    /// <summary>What the act prints.</summary>
    public static string Captured(System.Action act)
    {
        TextWriter console = System.Console.Out;
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        try
        {
            act();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return output.ToString();
    }

    public static void Boot(int seed = 1)
    {
        PlayerPrefs.FilePath = PrefsFile;
        PlayerPrefs.DeleteAll();
        Random.InitState(seed);
        Time.timeScale = 1;
        gotoMain.isRewarAdClosed = 0;
        Host.Release();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Host.Step();
    }

    /// <summary>Boots, waits for the game scene's intro to end in READY.</summary>
    public static void Ready(int seed = 1)
    {
        Boot(seed);
        Host.Wait(3.5f);
    }

    /// <summary>From READY, a touch on the field starts the round.</summary>
    public static void Round(int seed = 1)
    {
        Ready(seed);
        Host.Press(540, 1000);
        Host.Step();
        Host.Release();
        Host.Wait(1);
    }

    /// <summary>What a restart of the program does: progress comes back from the file, the game loads.</summary>
    public static void Restart()
    {
        PlayerPrefs.FilePath = PrefsFile;
        SceneManager.LoadScene(1);
        Host.Wait(3.5f);
    }

    public static MyGame Game { get { return GameObject.Find("ScriptsMgr").GetComponent<MyGame>(); } }

    public static UICtrl Ui { get { return GameObject.Find("Canvas").GetComponent<UICtrl>(); } }

    public static BossCtrl Boss { get { return GameObject.Find("BossObject").GetComponent<BossCtrl>(); } }

    /// <summary>Puts a ball of the given size and number in the field, held still (as ice holds it).</summary>
    public static Enemy Target(int size, float num, Vector3 pos)
    {
        EnemyData data = new EnemyData();
        data.num = num;
        data.size = size;
        data.initPos = pos;
        data.moveDis = 1;
        data.enemyId = 4;
        GameObject ball = EnemysPool.Instance.GetPooledObject(size);
        EnemyObject enemyObject = ball.GetComponent<EnemyObject>();
        enemyObject.Init(data);
        ball.SetActive(true);
        enemyObject.Ice();
        return Balls.First(b => b.transform.parent == ball.transform);
    }

    public static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    public static void Click(string path)
    {
        GameObject.Find(path).GetComponent<Button>().OnPointerClick(null);
    }

    public static List<Enemy> Balls
    {
        get { return Host.SceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Enemy>()).Where(e => e != null).ToList(); }
    }

    public static List<GameObject> Active(string tag)
    {
        return Host.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToList();
    }

    public static bool Playing(AudioType type)
    {
        return GameObject.Find("AudioCtrl").GetComponents<AudioSource>()[(int)type].isPlaying;
    }

    /// <summary>Screen x (pixels) above world x on the play plane.</summary>
    public static float ScreenX(float worldX)
    {
        return Camera.main.WorldToScreenPoint(new Vector3(worldX, 0, 0)).x;
    }
}
