namespace BehaviorTree
{
    // 用于一棵行为树的载体 和属性记录
    public interface ITreeRoot
    {
        /// <summary>
        /// 执行到节点段
        /// </summary>
        /// <param name="cur"></param>
        void Chanage(Composite cur);

        /// <summary>
        /// 当前时间
        /// </summary>
        float Time { get; }

        /// <summary>
        /// 当前持有 指定 key属性
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        bool HaveKey(string key);
        /// <summary>
        /// 整形属性
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        int GetInt(string key, int defaultValue);
        /// <summary>
        /// 单精度浮点属性
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        float GetFloat(string key, float defaultValue);

        /// <summary>
        /// 设置属性值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        void SetValue(string key, object value);

        /// <summary>
        /// 上下文
        /// </summary>
        object UserState { get; }
        /// <summary>
        /// This is kept apart from the node passed to Chanage, which names the segment currently
        /// running.
        /// </summary>
        Composite ExecuteRoot { get; }
              
        /// <summary>
        /// 是否启用调试
        /// </summary>
        bool EnableDebug { get; set; }
    }
}
