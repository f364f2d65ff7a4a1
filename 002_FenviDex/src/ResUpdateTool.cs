/*
 * Builds the remote and local paths for bundles and hashes downloaded bytes for comparison with
 * the remote MD5 lists. The base URLs are mutable statics; ResUpdateManager overwrites the crypt
 * and CDN roots from the patch config.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class ResUpdateTool
{
    public static string PatchConfigURL = "192.168.54.82:8080/patch_config.txt";
    public static string CryptConfigURL = "192.168.54.82:8080/";
    public static string RemoteResURL = "192.168.54.82:8099/Build/";

    public const string UnlockPackKey = "UnlockPackCount";

    public static string PlatformURL()
    {
        return "Android/";
    }

    public static string FullRemoteURL(string versionDir, string baseURL)
    {
        // Drops one leading slash from the name and adds a slash after a non-empty version folder,
        // e.g. v3 and /ui/a.ab give RemoteResURL + Android/v3/AssetBundleBuild/ui/a.ab.
        if (baseURL.StartsWith("/") || baseURL.StartsWith("\\"))
        {
            baseURL = baseURL.Substring(1);
        }

        if (!string.IsNullOrEmpty(versionDir))
        {
            versionDir = versionDir + "/";
        }

        return FormalPath(RemoteResURL + PlatformURL() + versionDir + "AssetBundleBuild/" + baseURL);
    }

    public static string FullLocalPath(string basePath)
    {
        if (basePath.StartsWith("/") || basePath.StartsWith("\\"))
        {
            basePath = basePath.Substring(1);
        }

        // The root depends on the manager: persistent data when updates are allowed, otherwise the
        // Build folder next to the project data path.
        if (null != ResUpdateManager.single && ResUpdateManager.single.AllowCheckUpdate)
            return FormalPath(Application.persistentDataPath + "/Build/" + PlatformURL() + "AssetBundleBuild/" + basePath);
        else
            return FormalPath(Application.dataPath + "/../Build/" + PlatformURL() + "AssetBundleBuild/" + basePath);
    }

    public static string FullLocalPath(string verDir, string basePath)
    {
        if (basePath.StartsWith("/") || basePath.StartsWith("\\"))
        {
            basePath = basePath.Substring(1);
        }

        // verDir is inserted exactly as given, with no slash added after it.
        return FormalPath(Application.persistentDataPath + "/Build/" + PlatformURL() + verDir + "AssetBundleBuild/" + basePath);
    }

    public static string FormalPath(string path)
    {
        return path.Replace('\\', '/');
    }

    public static string GetMd5(byte[] bytes)
    {
        try
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] newBuf = md5.ComputeHash(bytes);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < newBuf.Length; i++)
            {
                // x4 writes each byte as four lowercase hex digits, e.g. 0xab becomes 00ab, so a
                // 16-byte hash gives 64 characters; remote MD5 values are compared against this
                // exact text, and any error returns an empty string.
                sb.Append(newBuf[i].ToString("x4"));
            }
            return sb.ToString();
        }
        catch
        {
            return string.Empty;
        }
    }
}
