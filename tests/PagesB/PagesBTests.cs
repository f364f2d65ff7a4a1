// The story talk box colours the words of the colour table in a talk line, and the pages'
// countdowns (shop refresh, post list) give the whole seconds left.
using System.Collections.Generic;
using JDRModel;
using Xunit;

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

    [Fact]
    public void CountdownGivesWholeSecondsLeftAndRestartsWhenDue()
    {
        RemainTime.Set(RemainTime.EType.ePostList, 100);
        Assert.Equal(100, RemainTime.Get(RemainTime.EType.ePostList));
        Assert.False(RemainTime.Check(RemainTime.EType.ePostList));

        RemainTime.Set(RemainTime.EType.ePostList, 0);
        Assert.True(RemainTime.Check(RemainTime.EType.ePostList));

        // A countdown never set is neither due nor running.
        Assert.False(RemainTime.Check(RemainTime.EType.eLoginTencent));
        Assert.Equal(0, RemainTime.Get(RemainTime.EType.eLoginTencent));
    }
}
