namespace BehaviorTree
{
    public enum RunStatus
    {
        /// <summary>
        /// Success is 0, so an unassigned RunStatus reads as Success.
        /// </summary>
        Success,//执行成功
        Failure,//执行失败
        Running,//执行中
    }
}
