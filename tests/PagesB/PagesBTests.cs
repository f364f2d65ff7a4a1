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
}
