namespace FenviDex
{
    /// <summary>
    /// The older entry to the chat connection, kept by the callers that predate JDRChatClient; it
    /// works on JDRChatClient.single.
    /// </summary>
    public class JChatClient
    {
        private static JChatClient m_jInstance;
        private System.DateTime m_lastCheckConnect = System.DateTime.MinValue;

        public static JChatClient Obj
        {
            get
            {
                if (m_jInstance == null)
                {
                    m_jInstance = new JChatClient();
                }
                return m_jInstance;
            }
        }

        public bool Connect()
        {
            return JDRChatClient.single.Connect();
        }

        public bool IsConnected()
        {
            return JDRChatClient.single.IsConnected;
        }

        public void Shutdown()
        {
            JDRChatClient.single.OnExit();
        }

        /// <summary>
        /// Connects again after the chat connection was lost, once an account is logged in. It is
        /// called every frame, so a new attempt waits 5 seconds after the last one.
        /// </summary>
        public void CheckChatConnect()
        {
            if (!JDRChatClient.single.HasConnection && Info.jAccountInfo != null && Info.jAccountInfo.m_nAccountUID > 0
                && (System.DateTime.Now - m_lastCheckConnect).TotalSeconds >= 5)
            {
                m_lastCheckConnect = System.DateTime.Now;
                JDRChatClient.single.Connect();
            }
        }

        public bool RoomInviteForbidden_REQ(bool isForbid)
        {
            return JDRChatClient.single.RoomInviteSet_REQ(isForbid);
        }
    }
}
