using System;

/// <summary>
/// Marks a JNetClient reply handler with the message type whose body it reads; the handler is
/// still bound by its line in InitializeJEvtMapper.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public class JProtoAttr : Attribute
{
    public Type ProtoType { get; private set; }

    public JProtoAttr(Type protoType)
    {
        ProtoType = protoType;
    }
}
