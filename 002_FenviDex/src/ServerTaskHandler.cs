/*
 * ServerTaskAttribute links a handler class to its task type. TaskHandler<T> declares DoTask for
 * that type.
 */
using Proto;

public class ServerTaskAttribute : System.Attribute
{
    public ServerTaskAttribute(System.Type t)
    {
        TaskType = t;
    }

    public System.Type TaskType
    {
        get;
        set;
    }
}

public abstract class TaskHandler<T> where T : class, ISerializerable, new()
{
    public abstract void DoTask(T task);
}
