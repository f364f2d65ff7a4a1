// The story talk box colours the words of the colour table in a talk line.
using System.Collections.Generic;
using JDRModel;
using Xunit;

[Collection("JNetClient")]
public class PagesBTests
{
    [Fact]
    public void TalkLineColoursTableWordsAndKeepsAuthoredColours()
    {
        // No talk or colour tables: the manager loads empty and the colour words are set here.
        ConfigMgr.getInstance().Reset();
        JDRResourceManager.SetLoader(new TestLoader());
        var mgr = new TalkBoxMgr();
        // "Dragon King" contains "Dragon", so "Dragon" is not wrapped again inside it.
        mgr.m_dicColorTag.Add("Dragon King", new KeyValuePair<string, List<string>>("ff0000", new List<string> { "Dragon" }));
        mgr.m_dicColorTag.Add("Dragon", new KeyValuePair<string, List<string>>("00ff00", new List<string>()));

        string talk = "The Dragon King rules. <color=#ffffff>Dragon</color> Dragon sleeps.";
        mgr.AddColorTag(ref talk);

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
        string rest = string.Concat(System.Linq.Enumerable.Repeat("\t0", 27));
        loader.Files["Configs/Dungeon_config.tsv.bytes"] = "101\t1" + rest + "\r\n201\t2" + rest + "\r\n";

        Info.jAccountInfo = new JClass.JAccountInfo { m_nAccountUID = 1 };
        var go = new UnityEngine.GameObject("PopupTalkPlayer");
        go.SetActive(false);
        go.AddComponent<UnityEngine.Canvas>();
        go.AddComponent<UnityEngine.UI.CanvasScaler>();
        var page = go.AddComponent<PageTalkPlayer>();
        go.SetActive(true);
        var groups = (System.Collections.IDictionary)typeof(PageTalkPlayer)
            .GetField("m_talkChapterGroup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
        Assert.Equal(new short[] { 1, 2 }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<short>(groups.Keys)));
        UnityEngine.Object.DestroyImmediate(go);
    }
}
