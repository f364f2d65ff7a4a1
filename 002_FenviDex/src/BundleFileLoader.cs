/*
 * Static helpers that open AssetBundles. LoadAssetBundleFile reads a bundle straight from a file
 * path. LoadFromStreamingAssetFile reads from streaming assets, via bytes on Android and via a
 * file path on other platforms.
 */
using UnityEngine;

public class BundleFileLoader
{
    public static string ChangeAssetBundlePathByBuildTarget(string path)
    {
        return path;
    }

    /// <summary>
    /// 从文件读取AssetBundle
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static AssetBundle LoadAssetBundleFile(string path)
    {
        return AssetBundle.LoadFromFile(path);
    }

    /// <summary>
    /// Android上从streamingAsset读出byte再用AssetBundle.LoadFromMemory加载，其他平台直接从文件读取
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static AssetBundle LoadFromStreamingAssetFile(string fileName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the bytes come from PlatformInterface; a null result logs an error and
            // returns null.
            byte[] bytes = PlatformInterface.Instance.GetAssetBytes(fileName);
            if (bytes == null)
            {
                Debug.LogError("BundleFileLoader  Android Load error " + fileName);
                return null;
            }
            AssetBundle bundle = AssetBundle.LoadFromMemory(bytes);
            if (bundle == null)
            {
                Debug.LogError("BundleFileLoader error " + fileName);
            }
            return bundle;
        }
        else
        {
            // fileName is appended with no separator, so it must begin with one, e.g. "/a.ab".
            return AssetBundle.LoadFromFile(Application.streamingAssetsPath + fileName);
        }
    }

    private static string BundlePathInner = "/AssetBundleBuild/";
}
