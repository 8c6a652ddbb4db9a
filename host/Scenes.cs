// The scenes Title, Main and Ending and the prefab "Prefabs/GlobalManager", built from the game's
// classes and wired as the Inspector would (DESIGN section 5). Objects are named after the field
// they fill (arrays: field name and index), buttons after the argument their handler gets.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    // ---- helpers ---------------------------------------------------------------------------

    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        if (!active) go.SetActive(false);
        return go;
    }

    static GameObject Go(string name, GameObject parent, bool active = true) => Go(name, parent.transform, 0, 0, active);

    static Text Txt(string name, GameObject parent, bool active = true)
    {
        var t = Go(name, parent, active).AddComponent<Text>();
        t.text = "";
        return t;
    }

    static Button Btn(string name, GameObject parent, Action onClick, bool active = true)
    {
        var go = Go(name, parent, active);
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        b.onClick.AddListener(() => onClick());
        return b;
    }

    /// <summary>The object's animator (added if it has none) with the clips' events.</summary>
    static Animator Anim(GameObject go, params (string clip, float seconds, Action action)[] events)
    {
        var a = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
        foreach (var e in events) a.AddClipEvent(e.clip, e.seconds, e.action);
        return a;
    }

    static Action Hide(GameObject go) => () => go.SetActive(false);

    static Image Img(GameObject go, string sprite = null)
    {
        var i = go.AddComponent<Image>();
        if (sprite != null) i.sprite = new Sprite(sprite);
        return i;
    }

    static Rigidbody2D Body(GameObject go, bool kinematic)
    {
        var b = go.AddComponent<Rigidbody2D>();
        b.isKinematic = kinematic;
        return b;
    }

    static BoxCollider2D BoxCol(GameObject go, float w, float h, bool trigger = false)
    {
        var c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.isTrigger = trigger;
        return c;
    }

    static CircleCollider2D Circle(GameObject go, float r, bool trigger = false)
    {
        var c = go.AddComponent<CircleCollider2D>();
        c.radius = r;
        c.isTrigger = trigger;
        return c;
    }

    static T[] Many<T>(int n, Func<int, T> make)
    {
        var a = new T[n];
        for (int i = 0; i < n; i++) a[i] = make(i);
        return a;
    }

    static AlarmManager Alarm()
    {
        var go = Go("AlarmManager");
        var am = go.AddComponent<AlarmManager>();
        am.panel_alarm = Go("panel_alarm", go, false);
        am.textAlarm = Txt("textAlarm", am.panel_alarm);
        return am;
    }

    // ---- the GlobalManager prefab ----------------------------------------------------------

    static readonly Dictionary<string, string> data = new Dictionary<string, string>();

    /// <summary>The folder of the data tables (the host's output Data folder by default).</summary>
    public static string DataDir = Path.Combine(AppContext.BaseDirectory, "Data");

    static TextAsset Data(string name)
    {
        string path = Path.Combine(DataDir, name + ".xml");
        if (!data.TryGetValue(path, out string text)) data[path] = text = File.ReadAllText(path);
        return new TextAsset(text);
    }

    public static GameObject GlobalManagerPrefab()
    {
        var go = new GameObject("GlobalManager");
        var gm = go.AddComponent<GlobalManager>();
        var xml = go.AddComponent<XmlManager>();
        xml.xmlStageInfo = Data("StageInfo");
        xml.xmlMonsterInfo = Data("MonsterInfo");
        xml.xmlBossInfo = Data("BossInfo");
        xml.xmlUpgradeInfo = Data("UpgradeInfo");
        xml.xmlTextKo = Data("Text_ko");
        xml.xmlTextEn = Data("Text_en");
        gm.xmlManager = xml;
        gm.asBGM = go.AddComponent<AudioSource>();
        gm.asEFFECT = go.AddComponent<AudioSource>();
        gm.BGM = Many(2, i => new AudioClip("bgm" + i));
        gm.EFFECT = Many(28, i => new AudioClip("fx" + i));
        return go;
    }

    // ---- Title -----------------------------------------------------------------------------

    public static void TitleScene()
    {
        Go("SocialManager").AddComponent<SocialManager>();
        Go("ADMananger").AddComponent<ADMananger>();

        var root = Go("TitleManager");
        var tm = root.AddComponent<TitleManager>();
        tm.animator = Anim(root, ("", 1f, tm.SHowPlayBtn));
        Action<string> click = tm.OnClickBtn;

        var titles = Go("gob_titles0", root);
        tm.title = Many(2, i => Go("title" + i, titles));
        var menu = Go("gob_titles1", root);
        foreach (var n in new[] { "rank", "option", "help", "link_0", "link_1", "link_2" })
            Btn(n, menu, () => click(n));
        var play = Btn("play", root, () => click("play"), false).gameObject;
        tm.textTouchScreen = Txt("textTouchScreen", play);
        tm.gob_titles = new[] { titles, menu, play };

        tm.panel_option = Go("panel_option", root, false);
        foreach (var n in new[] { "muteBGM", "muteEFFECT", "closeOption" })
            Btn(n, tm.panel_option, () => click(n));
        tm.gob_BGM = Many(2, i => Go("gob_BGM" + i, tm.panel_option));
        tm.gob_EFFECT = Many(2, i => Go("gob_EFFECT" + i, tm.panel_option));
        tm.textOption = Many(3, i => Txt("textOption" + i, tm.panel_option));

        tm.btnHelp = Go("btnHelp", root, false);
        Btn("helpClose", tm.btnHelp, () => click("helpClose"));
        tm.textHelp = Many(3, i => Txt("textHelp" + i, tm.btnHelp));

        tm.alarmManager = Alarm();
    }

    // ---- Ending ----------------------------------------------------------------------------

    public static void EndingScene()
    {
        var root = Go("EndingManager");
        var em = root.AddComponent<EndingManager>();
        em.panel_ending = Many(4, i => Go("panel_ending" + i, root, false));
        em.textEnding = Many(4, i => Txt("textEnding" + i, em.panel_ending[i], false));
        Btn("endingNext", em.panel_ending[3], em.NextStep);
    }
}
