namespace EngineCore.Simulater
{
    /// <summary>
    /// One reading of the logical clock: scaled time and its step, plus real time and its step.
    /// </summary>
    public struct GTime
    {
        public float Time;
        public float DeltaTime;
        public float Realtime;
        public float RealDeltaTime;

        public GTime(float time, float deltaTime, float realtime, float realDeltaTime)
        {
            Time = time;
            DeltaTime = deltaTime;
            Realtime = realtime;
            RealDeltaTime = realDeltaTime;
        }
    }
}
