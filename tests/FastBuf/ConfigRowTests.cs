using System;
using FastBuf;
using Xunit;

public class ConfigRowTests
{
    [Fact]
    public void RowDeserializesFieldsInOrderAndKeysByEntry()
    {
        var row = new MagicSign_config();
        row.Deserialize("12\t3\t1.5\t900");
        Assert.Equal(new object[] { 12, 3, 1.5f, 900 }, new object[] { row.ID, row.Type, row.DMG, row.EffectID });
        Assert.Equal(12, row.getEntry());
    }

    [Fact]
    public void ShortRowThrowsAndBadNumberCellsReadAsZero()
    {
        Assert.Throws<IndexOutOfRangeException>(() => new MagicSign_config().Deserialize("12\t3"));
        var row = new MagicSign_config();
        row.Deserialize("x\t\t1,5\t7");
        Assert.Equal(0, row.ID);
        Assert.Equal(0, row.Type);
        Assert.Equal(0f, row.DMG);
        Assert.Equal(7, row.EffectID);
    }

    [Fact]
    public void BoolCellsReadAsNumbersOrWords()
    {
        Assert.True(ConfigExtensible.ParseBool("1", true));
        Assert.False(ConfigExtensible.ParseBool("0", true));
        Assert.True(ConfigExtensible.ParseBool("True", true));
        Assert.False(ConfigExtensible.ParseBool("1", false));
    }
}
