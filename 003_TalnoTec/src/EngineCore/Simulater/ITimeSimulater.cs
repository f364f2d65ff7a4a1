namespace EngineCore.Simulater
{
    /// <summary>
    /// This supplies the logical clock read as Now and takes slow-down requests made of a scale
    /// plus delay, hold and fade times.
    /// </summary>
    public interface ITimeSimulater
    {

        /// <summary>
        /// 当前逻辑时间 
        /// </summary>
        GTime Now { get; }

        /// <summary>
        /// 通知减速
        /// </summary>
        /// <param name="scaleTime"></param>
        /// <param name="timeMainTain"></param>
        /// <param name="timeFade"></param>
        void SlowDown(float scaleTime, float delay, float timeMainTain, float timeFade);
    }
}
