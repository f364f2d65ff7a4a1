/*
 * Checks that messages survive a write-and-read cycle through BinaryWriter and BinaryReader, with
 * the receiving object created from its registered numeric id rather than its type. A second test
 * checks that an unknown id, an unregistered type and a shortened stream are each refused.
 */
using System;
using System.IO;
using Proto;
using Xunit;

public class ProtoMessageTests
{
    [Fact]
    public void MessageRoundTripsThroughItsRegisteredType()
    {
        var sent = new Notify_CreateSkillRandom { Index = 4, SkillID = 1001, OwnerIndex = 2, AITargetIndex = 9, StartTime = 1.25f };
        sent.UnitForward = new PVector2 { x = 0.5f, y = -1f };
        sent.TargetKeyArray.AddRange(new byte[] { 1, 7, 200 });
        int id;
        Assert.True(MessageHandleTypes.GetTypeIndex(typeof(Notify_CreateSkillRandom), out id));

        var stream = new MemoryStream();
        sent.ToBinary(new BinaryWriter(stream));
        // Rewinding is required because the reader would otherwise start at the end of the written
        // data.
        stream.Position = 0;
        // The object is built from the id alone.
        var got = (Notify_CreateSkillRandom)Activator.CreateInstance(MessageHandleTypes.GetTypeByIndex(id));
        got.ParseFormBinary(new BinaryReader(stream));

        // The float values are exactly representable in binary, so exact equality can hold after
        // the round trip.
        Assert.Equal(new object[] { 4, 1001, 2, 9, 1.25f, 0.5f, -1f }, new object[] { got.Index, got.SkillID, got.OwnerIndex, got.AITargetIndex, got.StartTime, got.UnitForward.x, got.UnitForward.y });
        Assert.Equal(new byte[] { 1, 7, 200 }, got.TargetKeyArray.ToArray());
    }

    [Fact]
    public void UnknownIdsAndTypesAndTruncatedDataAreRefused()
    {
        int id;
        Assert.Null(MessageHandleTypes.GetTypeByIndex(12345));
        Assert.False(MessageHandleTypes.GetTypeIndex(typeof(PVector3), out id));
        var stream = new MemoryStream();
        new Notify_UnitSetPosition { Index = 1 }.ToBinary(new BinaryWriter(stream));
        // Keeps only the first 8 written bytes, so parsing runs out of data.
        var cut = new MemoryStream(stream.ToArray(), 0, 8);
        Assert.Throws<EndOfStreamException>(() => new Notify_UnitSetPosition().ParseFormBinary(new BinaryReader(cut)));
    }
}
