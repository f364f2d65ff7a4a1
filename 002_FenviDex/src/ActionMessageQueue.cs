/// <summary>
/// Plain value pairing a float time with a Proto.ISerializerable message.
/// </summary>
public struct ActionMessageQueue
{
    public float time;
    public Proto.ISerializerable message;
}
