/*
 * Tracks a player's current operation state and when it last changed, kept as a timestamp on the
 * caller's level-time clock so that elapsed time is now minus that stamp.
 */
namespace TalnoTec.IXRANOWorld.Elements
{
    public class JDRPlayerOperationInfo
    {
        private JDRUnit.PlayerOperation _state = JDRUnit.PlayerOperation.None;
        private float m_timeStateChange = 0f;

        public void Clear()
        {
            this._state = JDRUnit.PlayerOperation.None;
            this.m_timeStateChange = 0f;
        }

        public float GetElpased(float timeSinceLevelLoad)
        {
            return (timeSinceLevelLoad - this.m_timeStateChange);
        }

        /// <summary>
        /// Back-dates the stamp: value 3 at time 10 stores 7, so GetElpased(12) returns 5.
        /// </summary>
        public void SetElpasedTime(float value, float timeSinceLevelLoad)
        {
            this.m_timeStateChange = timeSinceLevelLoad - value;
        }

        public JDRUnit.PlayerOperation state
        {
            get
            {
                return this._state;
            }
            set
            {
                this._state = value;
            }
        }
    }
}
