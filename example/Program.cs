using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the host's part: loads the scene on the stand-in engine, then plays it from typed commands,
/// one a line, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Host.UsePrefs("PlayerPrefs.txt");
        Host.SetScreen(1080, 1920);
        Host.Load(KnifeScene.Build);
        Player.realTime = true;
        Player.Wait(0.5f);
        Player.Show();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Player.Run(line);
        }
    }
}

/// <summary>
/// What a player does: click, tap, press keys, and let the game run. The Android side's messages
/// come with send.
/// </summary>
public static class Player
{
    /// <summary>
    /// Frames keep pace with the clock, as the game's timed reward reads the clock.
    /// </summary>
    public static bool realTime;

    public static void Run(string line)
    {
        string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (words.Length == 0)
        {
            return;
        }
        if (words[0] == "click" && words.Length == 2)
        {
            string refused = Click(words[1]);
            if (refused != null)
            {
                Console.WriteLine(refused);
            }
        }
        else if (words[0] == "tap" && words.Length == 1)
        {
            Host.PressMouse(0);
        }
        else if (words[0] == "key" && words.Length == 2 && Enum.TryParse(words[1], true, out KeyCode key))
        {
            Host.Press(key);
        }
        else if (words[0] == "send" && words.Length == 4 && GameObject.Find(words[1]) != null)
        {
            GameObject.Find(words[1]).SendMessage(words[2], words[3]);
        }
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Wait(seconds);
        }
        else if (words[0] == "show" && words.Length == 1)
        {
            Show();
            return;
        }
        else
        {
            Console.WriteLine("commands: click NAME, tap, key NAME, send OBJECT METHOD ARGUMENT, wait SECONDS, show");
            return;
        }
        Wait(0.5f);
        Show();
    }

    /// <summary>
    /// Clicks a shown button as the event system would: its onClick, then its pointer-click
    /// handlers. Returns why it was refused, or null.
    /// </summary>
    public static string Click(string name)
    {
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        if (button == null)
        {
            return name + " is not shown";
        }
        if (!button.IsInteractable())
        {
            return name + " can't be clicked now";
        }
        button.onClick.Invoke();
        button.GetComponent<IPointerClickHandler>()?.OnPointerClick(new PointerEventData());
        return null;
    }

    public static void Wait(float seconds)
    {
        var clock = Stopwatch.StartNew();
        for (int i = 1; i <= Math.Round(seconds / Time.fixedDeltaTime) && !Host.QuitRequested; i++)
        {
            Host.Frame();
            if (realTime && clock.ElapsedMilliseconds < i * 20)
            {
                Thread.Sleep(i * 20 - (int)clock.ElapsedMilliseconds);
            }
        }
    }

    /// <summary>
    /// Prints the screen: the current one, its texts and buttons, the knife, the trunk and the lives.
    /// </summary>
    public static void Show()
    {
        _GameController game = GameController.instance.GameControllerMenu;
        Console.WriteLine("== " + PlayerPrefs.GetString("CurrentUI") + " ==");
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine("  " + text.name + ": " + text.text);
        }
        Console.WriteLine("  buttons: " + string.Join(", ", Object.FindObjectsOfType<Button>().Select(b => b.IsInteractable() ? b.name : b.name + " (off)")));
        if (game.knife != null && game.knife.activeInHierarchy)
        {
            Rigidbody2D body = game.knife.GetComponent<Rigidbody2D>();
            string state = body.bodyType == RigidbodyType2D.Dynamic ? "falling" : body.velocity.y > 0 ? "flying" : "waiting";
            Console.WriteLine("  knife: " + game.knife.name + " at " + (Vector2)game.knife.transform.position + ", " + state);
        }
        if (game.trunk != null && game.trunk.gameObject.activeInHierarchy)
        {
            var things = game.trunk.transform.Cast<Transform>().Where(t => t.name == "Obj").Select(t => t.tag == "Cherry" ? "cherry" : "knife");
            Console.WriteLine("  trunk: " + game.trunk.name + " at " + game.trunk.transform.eulerAngles.z.ToString("0", CultureInfo.InvariantCulture)
                + "°, " + game.trunk.SwordsContainer.transform.childCount + " knives stuck, on it: " + string.Join(", ", things));
            Console.WriteLine("  lives: " + GameController.instance.UIManagerMenu.GameplayMenu.spawnLives.lives.Count);
        }
    }
}
