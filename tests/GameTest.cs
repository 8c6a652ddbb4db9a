// The harness: each test boots the host on its own save file and seed, drives it with the host's
// commands and checks the game's state; Dispose asserts that no script threw.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly string save = Path.Combine(Path.GetTempPath(), "axe-test-" + Guid.NewGuid().ToString("N") + ".txt");
    readonly CultureInfo culture = CultureInfo.CurrentUICulture;
    protected readonly StringWriter log = new StringWriter();

    protected static GlobalManager G => GlobalManager.instance;
    protected static Player P => G.player;
    protected string Log => log.ToString();
    protected string Saved => File.Exists(save) ? File.ReadAllText(save) : "";
    protected void ForgetSave() => File.Delete(save);

    /// <summary>Writes the save file ("key value; key value") the engine reads, then boots Title.</summary>
    protected void Boot(string prefs = "", int seed = 1)
    {
        if (prefs != "")
            File.WriteAllLines(save, prefs.Split(';').Select(p => p.Trim()).Where(p => p != "")
                .Select(p => p.Substring(0, p.IndexOf(' ')) + "\t" + p.Substring(p.IndexOf(' ') + 1)));
        GameHost.Out = log;
        GameHost.Boot(save, seed);
    }

    /// <summary>Boots with the tutorial done and plays from Title into Main.</summary>
    protected void Play(string prefs = "", int seed = 1)
    {
        Boot("m_iTutorial 1;" + prefs, seed);
        Run("wait 1.1\nclick play\nwait 0.05");
        Assert.Equal("Main", Scene);
    }

    /// <summary>Plays into Main and opens the shop from the game-over popup.</summary>
    protected void OpenShop(string prefs = "")
    {
        Play(prefs);
        P.SetGameOver(); // what the third monster at the line does
        Run("click Shop");
        Assert.True(On("popups3"));
    }

    protected static void Run(string commands) => GameHost.Run(commands);
    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    protected static bool On(string name) => GameHost.Find(name) != null;
    protected static string Txt(string name) => GameHost.Find(name)?.GetComponent<Text>().text;
    protected static string T(int idx) => G.xmlManager.GetTextData(idx);
    protected static string Alarm => On("panel_alarm") ? Txt("textAlarm") : null;

    /// <summary>The monsters on the field.</summary>
    protected static MonHitEvent[] Monsters => Engine.Objects
        .Where(go => go.activeInHierarchy && go.tag == "Enemy").Select(go => go.GetComponent<MonHitEvent>()).Where(m => m != null).ToArray();

    /// <summary>Runs frames until the condition holds; fails after the given seconds.</summary>
    protected static void Until(Func<bool> done, float seconds, string what)
    {
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < seconds * 60, "timed out waiting for " + what);
            GameHost.Steps(1);
        }
    }

    /// <summary>A tap at a world point (the camera maps x*120+540, y*120+960).</summary>
    protected static void TapWorld(Vector3 p) =>
        Run(FormattableString.Invariant($"tap {p.x * 120 + 540} {p.y * 120 + 960}"));

    /// <summary>Holds a touch at a screen point for the given seconds, then lets go.</summary>
    protected static void Hold(float x, float y, float seconds)
    {
        var at = new Vector2(x, y);
        Input.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
        GameHost.Steps(1);
        Input.SetTouches(new Touch { position = at, phase = TouchPhase.Stationary });
        GameHost.Steps((int)(seconds * 60));
        Input.SetTouches(new Touch { position = at, phase = TouchPhase.Ended });
        GameHost.Steps(1);
        Input.SetTouches();
    }

    /// <summary>Throws the magic axe from the hand (a tap away from anything).</summary>
    protected static void Throw()
    {
        Run("tap 540 700\nwait 0.2");
        Assert.True(P.axe.activeSelf, "the axe was not thrown");
    }

    /// <summary>Plays: throws the axe whenever it is in the hand and hits it back with the totem
    /// whenever it comes down, until the condition holds.</summary>
    protected static void Fight(Func<bool> done, float seconds, string what)
    {
        for (int end = Time.frameCount + (int)(seconds * 60); !done();)
        {
            Assert.True(Time.frameCount < end, "timed out waiting for " + what);
            GameObject axe = P.axe;
            if (!axe.activeSelf) { Run("tap 540 700"); GameHost.Steps(10); }
            else if (axe.transform.position.y < -2.2f && axe.GetComponent<Rigidbody2D>().velocity.y < 0) { Run("tap 540 700"); GameHost.Steps(20); }
            else GameHost.Steps(1);
        }
    }

    /// <summary>Drops an item of the drop box's pool (0-9 gold, 10 heart, 11 bomb, 12-13 golden axe,
    /// 14-15 diamond, 16 mana) at a world point through the game's own DropItem.SetMovePos, as
    /// DropBox.CreateItem does, and lets it arrive.</summary>
    protected static DropItem Drop(int slot, int kind, float x, float y)
    {
        DropItem item = P.animDropBox.GetComponent<DropBox>().dropItem[slot];
        item.SetMovePos(new Vector3(x, y, 0), new Vector3(x, y, 0), kind);
        GameHost.Steps(2);
        return item;
    }

    public void Dispose()
    {
        CultureInfo.CurrentUICulture = culture;
        CultureInfo.CurrentCulture = culture;
        Time.timeScale = 1;
        File.Delete(save);
        Assert.Empty(Engine.errors);
    }
}
