using System;
using System.Collections.Generic;

/// <summary>
/// Local notifications and play-event tracking. The tracking SDK behind it is not part of the
/// build: events are kept in memory under the account set by SetAccount.
/// </summary>
public class PushMgr
{
    /// <summary>
    /// One stored local notification (read back from the "notification" JSON).
    /// </summary>
    public class Notify
    {
        public string Action;
        public string Content;
        public DateTime Time;
    }

    /// <summary>
    /// The tracked account: its id, game server and level.
    /// </summary>
    public class TDAccount
    {
        public string AccountId;
        public string GameServer;
        public int Level;

        public TDAccount(string accountId)
        {
            AccountId = accountId;
        }

        public void SetGameServer(string server)
        {
            GameServer = server;
        }

        public void SetLevel(int level)
        {
            Level = level;
        }
    }

    /// <summary>
    /// Null until SetAccount runs after a platform login.
    /// </summary>
    public static TDAccount tdAccount;

    /// <summary>
    /// Events in the order they were reported: the event name and its value.
    /// </summary>
    public static readonly List<KeyValuePair<string, string>> tdMessages = new List<KeyValuePair<string, string>>();

    public static void SetAccount(string accountId)
    {
        tdAccount = new TDAccount(accountId);
    }

    /// <summary>
    /// Records one play event (a battle state, a quest step, a progression status, ...).
    /// </summary>
    public static void SetTDMsg(object value, string eventName)
    {
        tdMessages.Add(new KeyValuePair<string, string>(eventName, Convert.ToString(value)));
        GameDebug.Log("[TD] " + eventName + " : " + value);
    }
}
