// The start of the game in place of the Unity player: registers the prefab and the scenes, loads
// Title, runs frames and turns typed commands into input (DESIGN sections 5 and 6).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameHost
{
    static TextWriter m_out;
    /// <summary>Where the commands print (and Debug.Log / OpenURL); standard output by default.</summary>
    public static TextWriter Out
    {
        get => m_out ?? Console.Out;
        set { m_out = value; Engine.output = value; }
    }

    /// <summary>True once `quit`, the end of the input or Application.Quit has ended the run.</summary>
    public static bool Ended { get; private set; }

    /// <summary>A fresh engine with the project's layers, prefab and scenes, the save file, the
    /// seed, and Title loaded.</summary>
    public static void Boot(string prefsPath, int seed)
    {
        Engine.Reset();
        if (m_out != null) Engine.output = m_out;
        Ended = false;
        LayerMask.Register("Wall", 8);
        LayerMask.Register("Box", 9);
        Resources.Register("Prefabs/GlobalManager", Scenes.GlobalManagerPrefab);
        SceneManager.RegisterScene("Title", Scenes.TitleScene);
        SceneManager.RegisterScene("Main", Scenes.MainScene);
        SceneManager.RegisterScene("Ending", Scenes.EndingScene);
        PlayerPrefs.Open(prefsPath);
        UnityEngine.Random.InitState(seed);
        Engine.LoadScene("Title");
    }

    /// <summary>Runs every command of the reader; the end of the input quits.</summary>
    public static void Run(TextReader reader)
    {
        string line;
        while (!Ended && (line = reader.ReadLine()) != null) Run(line);
        if (!Ended) Run("quit");
    }

    /// <summary>Runs one command line (DESIGN section 6), or each line of several; `#` starts a
    /// comment. Unlike Run(TextReader), the end of the text does not quit.</summary>
    public static void Run(string commandLine)
    {
        if (commandLine.Contains('\n'))
        {
            foreach (var l in commandLine.Split('\n')) Run(l);
            return;
        }
        if (Ended) return;
        int hash = commandLine.IndexOf('#');
        if (hash >= 0) commandLine = commandLine.Substring(0, hash);
        string[] a = commandLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        try
        {
            switch (a[0])
            {
                case "wait": Steps((int)Math.Round(F(1) * 60)); break;
                case "tap":
                    Touch(F(1), F(2), TouchPhase.Began);
                    Touch(F(1), F(2), TouchPhase.Ended);
                    Input.SetTouches();
                    break;
                case "drag":
                    int moves = Math.Max(1, (int)Math.Round((a.Length > 5 ? F(5) : 0.5f) * 60));
                    Touch(F(1), F(2), TouchPhase.Began);
                    for (int i = 1; i <= moves; i++)
                        Touch(F(1) + (F(3) - F(1)) * i / moves, F(2) + (F(4) - F(2)) * i / moves, TouchPhase.Moved);
                    Touch(F(3), F(4), TouchPhase.Ended);
                    Input.SetTouches();
                    break;
                case "click": Click(a[1]); break;
                case "key":
                    if (a[1] != "escape") { Out.WriteLine("unknown key " + a[1]); break; }
                    Input.SetKeyDown(KeyCode.Escape);
                    Steps(1);
                    break;
                case "pause": Engine.Broadcast("OnApplicationPause", true); break;
                case "resume": Engine.Broadcast("OnApplicationPause", false); break;
                case "show": Out.Write(Show()); break;
                case "quit":
                    Engine.Broadcast("OnApplicationQuit");
                    Ended = true;
                    break;
                default: Out.WriteLine("unknown command " + a[0]); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Out.WriteLine("bad command: " + commandLine.Trim());
        }
    }

    /// <summary>Runs n frames; stops early when Application.Quit was called.</summary>
    public static void Steps(int n)
    {
        for (int i = 0; i < n && !Ended; i++)
        {
            Engine.Step();
            if (Engine.quitRequested) Ended = true;
        }
    }

    static void Touch(float x, float y, TouchPhase phase)
    {
        if (Ended) return;
        Input.SetTouches(new Touch { position = new Vector2(x, y), phase = phase, fingerId = 0 });
        Steps(1);
    }

    static void Click(string name)
    {
        Button button = Engine.Objects.Where(go => go.name == name && go.activeInHierarchy && !Covered(go))
            .Select(go => go.GetComponent<Button>()).LastOrDefault(b => b != null && b.enabled);
        if (button == null) { Out.WriteLine("no button " + name); return; }
        button.onClick.Invoke();
        Steps(1);
    }

    /// <summary>True when an open popup (pause, clear, game over, shop, review, revival) lies over
    /// go: the popup was made after go (later objects are drawn on top) and does not hold it.</summary>
    static bool Covered(GameObject go)
    {
        Player player = GlobalManager.instance != null ? GlobalManager.instance.player : null;
        if (player == null) return false;
        var objects = Engine.Objects.ToList();
        foreach (var popup in player.popups.Append(player.gob_Review).Append(player.gob_revival))
        {
            if (!popup.activeInHierarchy || objects.IndexOf(popup) < objects.IndexOf(go)) continue;
            Transform t = go.transform;
            while (t != null && t != popup.transform) t = t.parent;
            if (t == null) return true;
        }
        return false;
    }

    /// <summary>The active object of that name, the last created if several (null if none).</summary>
    public static GameObject Find(string name) =>
        Engine.Objects.LastOrDefault(go => go.name == name && go.activeInHierarchy);

    /// <summary>The screen as `show` prints it: scene, texts, buttons, tagged objects, drop items
    /// and the drop box, the title picture, hud.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        var live = Engine.Objects.Where(go => go.activeInHierarchy).ToList();
        sb.Append("scene ").Append(SceneManager.GetActiveScene().name).Append('\n');
        foreach (var go in live)
        {
            Text t = go.GetComponent<Text>();
            if (t != null) sb.Append("text ").Append(go.name).Append(": ").Append((t.text ?? "").Replace("\n", "\\n")).Append('\n');
        }
        foreach (var go in live)
        {
            Button b = go.GetComponent<Button>();
            if (b != null && b.enabled && !Covered(go)) sb.Append("button ").Append(go.name).Append('\n');
        }
        foreach (var go in live)
        {
            DropItem item = go.GetComponent<DropItem>();
            string kind = !string.IsNullOrEmpty(go.tag) && go.tag != "Untagged" ? go.tag : item != null ? "item" : go.GetComponent<DropBox>() != null ? "box" : null;
            if (kind == null) continue;
            Vector3 p = go.transform.position;
            string name = item != null ? item.boxCold2D.name : go.name;
            sb.Append(FormattableString.Invariant($"object {kind} {name} {p.x:0.00} {p.y:0.00}\n"));
        }
        foreach (var tm in live.Select(go => go.GetComponent<TitleManager>()).Where(tm => tm != null))
            foreach (var title in tm.title.Where(t => t.activeInHierarchy))
                sb.Append("picture ").Append(title.name).Append('\n');
        GlobalManager gm = GlobalManager.instance;
        Player player = gm.player;
        int hearts = player != null ? gm.m_iHp : 0;
        bool rage = player != null && player.mp_state_1.activeInHierarchy;
        sb.Append($"hud hearts={hearts} mp={gm.m_iMp}/{gm.m_iMpBase} rage={(rage ? "on" : "off")} bgm={(gm.asBGM.clip != null ? gm.asBGM.clip.name : "none")}")
          .Append(gm.asBGM.mute ? " muted" : "").Append(" effects").Append(gm.asEFFECT.mute ? " muted" : "").Append('\n');
        return sb.ToString();
    }
}
