/*
 * Holds one resource download's state: its version directory, resource name, expected MD5, error
 * count and completion callback. Loading is true while a UnityWebRequest is attached.
 */
using UnityEngine;
using UnityEngine.Networking;

public class DownloadRequest
{
    public delegate void RequestFinishCallBack(object context, string strContext);
    public string VersionDir;
    public string ResName;
    public string Md5;
    public int ErrorTimes;
    public RequestFinishCallBack FinishCallBack;

    public UnityWebRequest WebReq;

    public DownloadRequest(string versionDir, string resName, string md5Str, RequestFinishCallBack finishCB)
    {
        VersionDir = versionDir;
        ResName = resName;
        Md5 = md5Str;
        FinishCallBack = finishCB;
    }

    public bool Loading
    {
        get
        {
            return (null != WebReq);
        }

        set
        {
            // Setting Loading to true does nothing; a request is attached only by assigning
            // WebReq.
            if (!value && WebReq != null)
            {
                WebReq.Dispose();
                WebReq = null;
            }
        }
    }
}
