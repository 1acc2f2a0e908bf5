// The start: plays the Unity player's part. It loads the splash scene, then runs the frame loop on
// commands read from standard input: wait S, down X Y, move X Y, up, click PATH, show (# starts a comment),
// and seed N (Random.InitState, so that a round plays the same every time).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Builders are registered before scene 0 loads, since LoadScene finds them by index; the loop
    /// ends when standard input runs out and ReadLine returns null.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            int hash = line.IndexOf('#');
            // Everything from the first # on is dropped before trimming, so "down 3 4  # tap"
            // becomes "down 3 4", and a line holding only a comment is skipped.
            line = (hash >= 0 ? line.Substring(0, hash) : line).Trim();
            if (line.Length == 0)
            {
                continue;
            }
            // Each accepted command is echoed with a "> " prefix, so the output after it can be
            // traced back to it.
            Console.WriteLine("> " + line);
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (a[0])
            {
                case "wait":
                    Host.Wait(Num(a, 1));
                    break;
                case "down":
                    Host.Press(Num(a, 1), Num(a, 2));
                    break;
                case "move":
                    Host.Move(Num(a, 1), Num(a, 2));
                    break;
                case "up":
                    Host.Release();
                    break;
                case "click":
                    // The path comes from the raw line past the five letters of "click", not from
                    // the split array, so a path containing spaces stays whole.
                    Click(line.Substring(5).Trim());
                    break;
                case "show":
                    Show();
                    break;
                case "seed":
                    // The cast truncates toward zero: "seed 7.9" seeds with 7.
                    UnityEngine.Random.InitState((int)Num(a, 1));
                    break;
                default:
                    Console.WriteLine("unknown command: " + a[0]);
                    break;
            }
        }
    }

    static float Num(string[] a, int i)
    {
        // A missing argument reads as 0, so "wait" alone waits 0 seconds and "down" alone presses
        // at (0, 0); text that is not a number makes float.Parse throw a FormatException, which
        // nothing here catches.
        return i < a.Length ? float.Parse(a[i], CultureInfo.InvariantCulture) : 0;
    }

    static void Click(string path)
    {
        GameObject go = GameObject.Find(path);
        // The go ? test uses UnityEngine.Object's truth conversion, so a missing object gives a
        // null button and the message below instead of an exception.
        Button button = go ? go.GetComponent<Button>() : null;
        if (button == null)
        {
            Console.WriteLine("click: no active button at " + path);
            return;
        }
        // The click goes straight to the button with null event data, with no hit test at any
        // screen position.
        button.OnPointerClick(null);
    }

    /// <summary>The screen as text: status, texts, partly filled bars, buttons, balls, coins, boss, sounds.</summary>
    static void Show()
    {
        GameObject mgr = GameObject.Find("ScriptsMgr");
        // Without a ScriptsMgr object, as in the splash scene, the status prints as "-".
        string status = mgr ? mgr.GetComponent<MyGame>().GetStatus().ToString() : "-";
        Console.WriteLine("== t=" + Time.time.ToString("0.00") + " status " + status);
        List<string> buttons = new List<string>(), balls = new List<string>(), coins = new List<string>(), sounds = new List<string>();
        // Only objects active in the hierarchy are listed, so hidden panels, skins and pooled
        // balls leave no lines.
        foreach (GameObject go in Host.SceneObjects().Where(g => g.activeInHierarchy))
        {
            Text text = go.GetComponent<Text>();
            if (text != null)
            {
                Console.WriteLine("  text " + Host.PathOf(go) + ": " + text.text);
            }
            Image image = go.GetComponent<Image>();
            // A fill of 0.25 prints "0.25", while an image at 0 or 1 prints nothing.
            if (image != null && image.fillAmount > 0 && image.fillAmount < 1)
            {
                Console.WriteLine("  bar " + Host.PathOf(go) + ": " + image.fillAmount.ToString("0.00"));
            }
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                string look = image == null ? "" : (image.sprite ? " " + image.sprite.name : "") + (image.color == Color.green ? " green" : "");
                // Replace drops each "Canvas/" and "StartObject/", so a path like
                // Canvas/StartObject/Settings/BtnSound with sprite soundOff reads
                // "Settings/BtnSound soundOff".
                buttons.Add(Host.PathOf(go).Replace("Canvas/", "").Replace("StartObject/", "") + look + (button.interactable ? "" : " (off)"));
            }
            Enemy enemy = go.GetComponent<Enemy>();
            if (enemy != null)
            {
                // A ball joins its clone's name without "(Clone)", the child's name (its skin or
                // bonus kind) and its TextMesh number, e.g. "BallM/Skin0 12 at (0.50, 3.00)".
                balls.Add(go.transform.parent.name.Replace("(Clone)", "") + "/" + go.name + " " + enemy.numObj.GetComponent<TextMesh>().text + " at " + Pos(go));
            }
            Coin coin = go.GetComponent<Coin>();
            if (coin != null)
            {
                coins.Add(coin.GetCoins() + " at " + Pos(go));
            }
            sounds.AddRange(go.GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip ? s.clip.name : "?"));
        }
        Console.WriteLine("  buttons: " + string.Join(", ", buttons));
        foreach (string ball in balls)
        {
            Console.WriteLine("  ball " + ball);
        }
        if (coins.Count > 0)
        {
            Console.WriteLine("  coins: " + string.Join(", ", coins));
        }
        GameObject boss = GameObject.Find("BossObject");
        if (boss)
        {
            // The boss waits at y = 12 and stands at y = 3.5 during its stage, so y < 6 separates
            // the two.
            Console.WriteLine("  boss at " + Pos(boss) + (boss.transform.position.y < 6 ? " (in view)" : " (out of view)"));
        }
        GameObject bg = GameObject.Find("Background");
        if (bg && bg.GetComponent<SpriteRenderer>().sprite)
        {
            Console.WriteLine("  background " + bg.GetComponent<SpriteRenderer>().sprite.name);
        }
        GameObject cannon = mgr ? mgr.GetComponent<MyGame>().emitter : null;
        if (cannon)
        {
            Console.WriteLine("  cannon at " + Pos(cannon));
        }
        Console.WriteLine("  sounds: " + string.Join(", ", sounds));
    }

    static string Pos(GameObject go)
    {
        Vector3 p = go.transform.position;
        // Two decimals, and no z, since play happens on the plane z = 0.
        return "(" + p.x.ToString("0.00") + ", " + p.y.ToString("0.00") + ")";
    }
}
