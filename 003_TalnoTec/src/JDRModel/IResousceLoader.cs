namespace JDRModel
{
    /// <summary>
    /// 资源加载
    /// </summary>
    public interface IResousceLoader
    {

        /// <summary>
        /// 加载字节流  path 不包含扩展名
        /// </summary>
        /// <param name="path"></param>
        /// <param name="ex"></param>
        /// <returns></returns>
        byte[] LoadBytes(string path, string ex);
        /// <summary>
        /// 加载文本 path 不包含扩展名
        /// </summary>
        /// <param name="path"></param>
        /// <param name="ex"></param>
        /// <returns></returns>
        string LoadText(string path, string ex);
        /// <summary>
        /// 加载数据路径
        /// </summary>
        ///<param name="path"></param> 
        /// <param name="ex"></param>
        /// <returns></returns>
        string LoadFromDataPath(string path, string ex);

    }
}
