/*
 * Checks how a config row reads one tab-separated line: cells fill fields in declared order, the
 * first cell is the row's entry, a line with too few cells throws, and unreadable number cells
 * become zero.
 */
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
        // "x", an empty cell and the comma decimal "1,5" each read as zero.
        row.Deserialize("x\t\t1,5\t7");
        Assert.Equal(0, row.ID);
        Assert.Equal(0, row.Type);
        Assert.Equal(0f, row.DMG);
        Assert.Equal(7, row.EffectID);
    }

    [Fact]
    public void BoolCellsReadAsNumbersOrWords()
    {
        var row = new TutoTalkBox_config();
        row.Deserialize("5\t1\t1\t1\t1\t3\t0\tD1\t2\t0.5\t0\tS\tA\tP\tTrue");
        Assert.True(row.Tutorial);
        Assert.True(row.IsCanReplay);
        // Only the fifth and last cells change, 1 to 0 and True to no, and both flags turn false.
        row.Deserialize("5\t1\t1\t1\t0\t3\t0\tD1\t2\t0.5\t0\tS\tA\tP\tno");
        Assert.False(row.Tutorial);
        Assert.False(row.IsCanReplay);
    }
}
