// The story talk box colours the words of the colour table in a talk line.
using System.Collections.Generic;
using JDRModel;
using Xunit;

/// <summary>
/// The JNetClient collection keeps these tests from running in parallel with other tests in that
/// collection, which matters because they set shared statics such as ConfigMgr, the resource loader
/// and Info.jAccountInfo.
/// </summary>
[Collection("JNetClient")]
public class PagesBTests
{
    [Fact]
    public void TalkLineColoursTableWordsAndKeepsAuthoredColours()
    {
        // No talk or colour tables: the manager loads empty and the colour words are set here.
        ConfigMgr.getInstance().Reset();
        JDRResourceManager.SetLoader(new TestLoader());
        // The manager is created only after the empty loader is set, so anything it loads comes
        // from no files.
        var mgr = new TalkBoxMgr();
        // "Dragon King" contains "Dragon", so "Dragon" is not wrapped again inside it.
        mgr.m_dicColorTag.Add("Dragon King", new KeyValuePair<string, List<string>>("ff0000", new List<string> { "Dragon" }));
        mgr.m_dicColorTag.Add("Dragon", new KeyValuePair<string, List<string>>("00ff00", new List<string>()));

        string talk = "The Dragon King rules. <color=#ffffff>Dragon</color> Dragon sleeps.";
        mgr.AddColorTag(ref talk);

        // Traced: "Dragon King" gets the ff0000 wrap, the authored lowercase white tag stays
        // untouched, and only the lone "Dragon" before "sleeps" gets 00ff00; the added tags are
        // spelled "Color" with a capital C.
        Assert.Equal("The <Color=#ff0000>Dragon King</Color> rules. <color=#ffffff>Dragon</color> <Color=#00ff00>Dragon</Color> sleeps.", talk);
    }

    // The talk replay page groups the replay rows by the chapter of each row's dungeon.
    [Fact]
    public void TalkReplayGroupsRowsByTheirDungeonsChapter()
    {
        var loader = new TestLoader();
        ConfigMgr.getInstance().Reset();
        JDRResourceManager.SetLoader(loader);
        // GroupID, Dungeon, Chapter, Title, StoryID1..11
        loader.Files["Configs/TalkBoxReplay_config.tsv.bytes"] =
            "1\t101\t1\tT1\t5\t-1\t-1\t-1\t-1\t-1\t-1\t-1\t-1\t-1\t-1\r\n" +
            "2\t201\t2\tT2\t6\t-1\t-1\t-1\t-1\t-1\t-1\t-1\t-1\t-1\t-1\r\n";
        // Each Dungeon row becomes its id, its chapter, then 27 zero fields.
        string rest = string.Concat(System.Linq.Enumerable.Repeat("\t0", 27));
        // Dungeon 101 sits in chapter 1 and 201 in chapter 2, matching the Dungeon column of the
        // two replay rows, so the groups should be keyed 1 and 2.
        loader.Files["Configs/Dungeon_config.tsv.bytes"] = "101\t1" + rest + "\r\n201\t2" + rest + "\r\n";

        Info.jAccountInfo = new JClass.JAccountInfo { m_nAccountUID = 1 };
        var go = new UnityEngine.GameObject("PopupTalkPlayer");
        // Components added to an inactive object have their Awake deferred until activation, so
        // the page starts only at SetActive(true), after the Canvas and CanvasScaler exist.
        go.SetActive(false);
        go.AddComponent<UnityEngine.Canvas>();
        go.AddComponent<UnityEngine.UI.CanvasScaler>();
        var page = go.AddComponent<PageTalkPlayer>();
        go.SetActive(true);
        // m_talkChapterGroup is private, so it is read by reflection and its keys are cast to
        // short.
        var groups = (System.Collections.IDictionary)typeof(PageTalkPlayer)
            .GetField("m_talkChapterGroup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
        Assert.Equal(new short[] { 1, 2 }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<short>(groups.Keys)));
        // DestroyImmediate removes the page object at once rather than at the end of a frame.
        UnityEngine.Object.DestroyImmediate(go);
    }

    // The talk box's curtain turns and flips its arrow for a target at the screen's upper right.
    [Fact]
    public void CurtainArrowTurnsAndFlipsForATargetAtTheUpperRight()
    {
        // Clears the static account so this test does not depend on what another test left there.
        Info.jAccountInfo = null;
        var root = new UnityEngine.GameObject("Curtain");
        root.AddComponent<UnityEngine.CanvasGroup>();
        // Adding a RectTransform to a new GameObject replaces its plain Transform, so each child
        // built here is a UI rect parented under the given transform.
        UnityEngine.RectTransform Child(UnityEngine.Transform parent, string name)
        {
            var rt = new UnityEngine.GameObject(name).AddComponent<UnityEngine.RectTransform>();
            rt.SetParent(parent);
            return rt;
        }
        foreach (string side in new[] { "Top", "Right", "Bottom", "Left" })
        {
            var rt = Child(root.transform, side);
            rt.gameObject.AddComponent<UnityEngine.UI.Image>();
            rt.gameObject.AddComponent<UnityEngine.UI.Button>();
        }
        var center = Child(root.transform, "Center");
        center.gameObject.AddComponent<UnityEngine.UI.Image>();
        center.gameObject.AddComponent<UnityEngine.CanvasGroup>();
        Child(center, "Circle");
        var angle = Child(center, "ArrowAngle");
        Child(angle, "ArrowDist");
        var arrow = Child(Child(angle, "ArrowSwing"), "Arrow");
        var curtain = root.AddComponent<Curtain>();

        var cam = new UnityEngine.GameObject("UICamera").AddComponent<UnityEngine.Camera>();
        cam.orthographic = true;
        var canvas = new UnityEngine.GameObject("Canvas").AddComponent<UnityEngine.Canvas>();
        canvas.worldCamera = cam;
        var target = Child(canvas.transform, "Target");
        target.position = new UnityEngine.Vector3(100f, 100f, 5f);
        curtain.ShowCurtain(target.gameObject.AddComponent<TutorialTag>(), 0.5f, false);

        // The last argument rounds both values to 3 decimal places before comparing, since Euler
        // angles come back as floats.
        Assert.Equal(210f, angle.localEulerAngles.z, 3);
        Assert.Equal(-20f, angle.anchoredPosition.x, 3);
        Assert.Equal(-1f, arrow.localScale.x);
    }
}
