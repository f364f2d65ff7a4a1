using Nettention.Proud;

namespace FenviDex
{
    /// <summary>
    /// Event sink of the guild war connection. ClientEventSink checks for this exact type to hand
    /// P2P group joins and leaves to JGuildClient.
    /// </summary>
    public class GuildClientEventSink : ClientEventSink
    {
        public GuildClientEventSink(NetClient Client) : base(Client)
        {
        }
    }
}
