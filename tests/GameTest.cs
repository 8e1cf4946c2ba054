using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads the example's scene on the stand-in engine, with a fresh PlayerPrefs file and a
/// fixed seed, and plays it as the player does.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "knife-" + Guid.NewGuid() + ".txt");
    readonly int exceptions = Host.Exceptions;

    protected GameTest()
    {
        UnityEngine.Random.InitState(7);
        Host.UsePrefs(prefs);
        Host.SetScreen(1080, 1920);
        Host.Load(KnifeScene.Build);
        Player.Wait(0.5f);
    }

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.Equal(exceptions, Host.Exceptions);
    }

    protected static GameController Gc => GameController.instance;
    protected static _GameController Game => Gc.GameControllerMenu;
    protected static _UIManager UI => Gc.UIManagerMenu;
    protected static string Current => PlayerPrefs.GetString("CurrentUI");
    protected static Knife Knife => Game.knife == null ? null : Game.knife.GetComponent<Knife>();
    protected static int Lives => UI.GameplayMenu.spawnLives.lives.Count;

    /// <summary>
    /// The shop's tile for a knife.
    /// </summary>
    protected static ShopPrefabConfig Tile(string name)
    {
        return UI.ShopMenu.ItemsContainer.transform.Cast<Transform>().First(t => t.name == name).GetComponent<ShopPrefabConfig>();
    }

    /// <summary>
    /// Clicks a shown button, then lets one frame run, as a player can't click twice at once.
    /// </summary>
    protected static void Click(string name)
    {
        Assert.Null(Player.Click(name));
        Frames(1);
    }

    /// <summary>
    /// What the game and the engine print while the action runs.
    /// </summary>
    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// A thing that stands on the trunk, tagged so.
    /// </summary>
    protected static Transform Find(string tag)
    {
        return OnTrunk().First(t => t.tag == tag);
    }

    protected static void Frames(int n)
    {
        Player.Wait(n * 0.02f);
    }

    /// <summary>
    /// Runs frames until the condition holds, at most ten seconds of game time.
    /// </summary>
    protected static void WaitFor(Func<bool> condition)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < 500, "waited ten seconds in vain");
            Frames(1);
        }
    }

    /// <summary>
    /// What stands on the trunk: the spawned objects and the stuck knives.
    /// </summary>
    protected static Transform[] OnTrunk()
    {
        return Game.trunk.transform.Cast<Transform>().Concat(Game.trunk.SwordsContainer.transform.Cast<Transform>()).ToArray();
    }

    /// <summary>
    /// Where a thing on the trunk will be, in degrees about the trunk's centre, when a knife thrown
    /// now reaches it; -90 is the bottom, where knives arrive.
    /// </summary>
    protected static float Arrival(Transform thing, float turn)
    {
        Vector3 c = Game.trunk.transform.position, p = thing.position;
        float angle = (float)(Math.Atan2(p.y - c.y, p.x - c.x) * 180 / Math.PI) + 6 * turn + 90;
        return ((angle % 360) + 540) % 360 - 180;
    }

    /// <summary>
    /// Waits for the knife to be ready and for the trunk to bring the thing to the bottom (or, with
    /// no thing, to keep every knife on it away from the bottom), taps once and waits for the knife
    /// to stick. Returns the thrown knife.
    /// </summary>
    protected static GameObject Throw(Transform target = null)
    {
        float last = float.NaN, turn = 0;
        int ready = 0;
        WaitFor(() =>
        {
            float now = Game.trunk.rb2D.rotation;
            turn = float.IsNaN(last) ? turn : now - last;
            last = now;
            ready = Knife != null && !Knife.Shoot && Game.knife.activeInHierarchy ? ready + 1 : 0;
            return ready > 2 && (target == null
                ? OnTrunk().All(t => t.tag != "Player" || Math.Abs(Arrival(t, turn)) > 30)
                : Math.Abs(Arrival(target, turn)) < 3);
        });
        Rigidbody2D thrown = Knife.player2d;
        var flying = new Vector2(0, Knife.speed);
        Host.PressMouse(0);
        Frames(1);
        WaitFor(() => thrown == null || thrown.velocity != flying);
        return thrown.gameObject;
    }
}
