namespace JDRModel
{
    /// <summary>
    /// 记录器
    /// </summary>
    public interface Loger
    {
        /// <summary>
        /// 当前是否记录
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        bool IsLog(LogMsg.LogType type);

        /// <summary>
        /// 记录
        /// </summary>
        /// <param name="msg"></param>
        void WriteLog(LogMsg msg);
    }
}
