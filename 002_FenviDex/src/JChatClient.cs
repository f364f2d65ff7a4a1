namespace FenviDex
{
    /// <summary>
    /// The older entry to the chat connection, kept by the callers that predate JDRChatClient; it
    /// works on JDRChatClient.single.
    /// </summary>
    public class JChatClient
    {
        private static JChatClient m_jInstance;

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
        /// Connects again after the chat connection was lost, once an account is logged in.
        /// </summary>
        public void CheckChatConnect()
        {
            if (!JDRChatClient.single.HasConnection && Info.jAccountInfo != null && Info.jAccountInfo.m_nAccountUID > 0)
            {
                JDRChatClient.single.Connect();
            }
        }

        public bool RoomInviteForbidden_REQ(bool isForbid)
        {
            return JDRChatClient.single.RoomInviteSet_REQ(isForbid);
        }
    }
}
