/*
 * Older patching path, marked obsolete in favour of BundleMgr. CheckUpdate reads the saved key
 * file, fetches a tab-separated patch list, sorts it by version, drops versions below the current
 * one or already applied, and downloads the rest in order. Each patch file is a binary-serialized
 * stream whose records are MD5-checked, written under persistentDataPath/patches, decompressed and
 * recorded as patched keys. Applied versions persist in PlayerPrefs and keys in a text file, so
 * later runs skip them. The Check and Get methods load a patched bundle by key in place of the
 * built-in asset.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 代表一个序列化后的资源
/// </summary>
[Serializable]
public class HotRes
{
    /// <summary>
    /// File name under the patches folder, and the lookup key used by PatchedKeys and the Check and
    /// Get methods.
    /// </summary>
    public string key;
    /// <summary>
    /// Bytes written to disk before FileCompression.Decompress runs on the file.
    /// </summary>
    public byte[] data;
    /// <summary>
    /// Uppercase hex MD5 of data without dashes; BeginPatch compares it case-sensitively.
    /// </summary>
    public string md5;
}

/// <summary>
/// Pairs a patched file key with the version of the patch that last wrote it; it is stored as a
/// 'key|version' line in PatchedKeyFile.
/// </summary>
public class PatchedKey
{
    public string key;
    public PatchVersionCode version;
}


[Obsolete("Use BundleMgr instande")]
public class HotUpdater : MonoBehaviour {
   
    /// <summary>
    /// PlayerPrefs key for the '|'-joined versions of applied patches.
    /// </summary>
    public const string PatchedInfoKey = "PatchedInfo";

    /// <summary>
    /// File under persistentDataPath with one 'key|version' line per patched key.
    /// </summary>
    public const string PatchedKeyFile = "PatchedKeyFile.txt";
    
   
    /// <summary>
    /// Built in Awake from Info.GetVersionString(); patches and keys older than it are ignored.
    /// </summary>
    private PatchVersionCode CurVersion; 

    public delegate void HotUpdateProgress(string tip, float progress);

    public event HotUpdateProgress UpdateProgressEvent;

    /// <summary>
    /// Keys whose patched file has been written and whose version is not older than CurVersion;
    /// every Check and Get method tests membership here.
    /// </summary>
    private Dictionary<string, PatchedKey> PatchedKeys = new Dictionary<string, PatchedKey>();

    /// <summary>
    /// Versions already applied, loaded from and saved to PlayerPrefs.
    /// </summary>
    private List<PatchVersionCode> PatchedPatches = new List<PatchVersionCode>();

    /// <summary>
    /// Patches from the downloaded list that still need applying, sorted ascending.
    /// </summary>
    private List<PatchVersionCode> VersionedPatches = new List<PatchVersionCode>();

    /// <summary>
    /// True after a successful run, or when no list URL is set or the list cannot be downloaded;
    /// stays false if a patch fails all its attempts.
    /// </summary>
    public bool UpdateFinish
    {
        get;
        private set;
    }

    /// <summary>
    /// 检查精灵是否已经热更新
    /// </summary>
    /// <param name="name"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public Sprite CheckPatchSprite(string name, Sprite t)
    {
        if (!PatchedKeys.ContainsKey(name))
        {
            return t;
        }

        string patch_root = Application.persistentDataPath + "/patches/";

        AssetBundle s = AssetBundle.LoadFromFile(patch_root + name);

        GameDebug.Log(string.Format("Texture {0} Replace by patch", name));

        Sprite r = Sprite.Create(s.mainAsset as Texture2D, t.rect, new Vector2(0, 0));

        s.Unload(false);

        return r;
    }

    /// <summary>
    /// Returns the original unless the key was patched, in which case it returns the bundle's main
    /// asset as a TextAsset.
    /// </summary>
    public TextAsset CheckPatchText(string name, TextAsset ta)
    {
        if (!PatchedKeys.ContainsKey(name))
        {
            return ta;
        }

        string patch_root = Application.persistentDataPath + "/patches/";

        AssetBundle s = AssetBundle.LoadFromFile(patch_root + name);

        GameDebug.Log(string.Format("Text {0} Replace by patch", name));

        TextAsset r = s.mainAsset as TextAsset;

        s.Unload(false);

        return r;
    }

    /// <summary>
    /// 检查图片是否已经被热更新
    /// </summary>
    /// <param name="name"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public Texture CheckPatchTexture(string name, Texture t)
    {
        if (!PatchedKeys.ContainsKey(name))
        {
            return t;
        }

        string patch_root = Application.persistentDataPath + "/patches/";

        AssetBundle s = AssetBundle.LoadFromFile(patch_root + name);

        GameDebug.Log(string.Format("Texture {0} Replace by patch", name));

        Texture r = s.mainAsset as Texture;

        s.Unload(false);

        return r;
    }

    /// <summary>
    /// Unlike the Check methods there is no fallback: an unpatched name gives null.
    /// </summary>
    public Texture GetTexture(string name)
    {
        if (PatchedKeys.ContainsKey(name))
        {
            string patch_root = Application.persistentDataPath + "/patches/";

            AssetBundle s = AssetBundle.LoadFromFile(patch_root + name);

            GameDebug.Log(string.Format("Texture {0} Replace by patch", name));

            Texture r = s.mainAsset as Texture;

            s.Unload(false);

            return r;
        }

        return null;
    }

    /// <summary>
    /// Returns the patched bundle's main asset as a GameObject, or null when the key was not
    /// patched.
    /// </summary>
    public GameObject GetGameObj(string name)
    {
        if (PatchedKeys.ContainsKey(name))
        {
            string patch_root = Application.persistentDataPath + "/patches/";

            AssetBundle s = AssetBundle.LoadFromFile(patch_root + name);

            GameDebug.Log(string.Format("GameObject {0} Replace by patch", name));

            GameObject r = s.mainAsset as GameObject;

            s.Unload(false);

            return r;
        }

        return null;
    }

    /// <summary>
    /// The sprite covers the whole texture, from (0,0) to its width and height, with a bottom-left
    /// pivot.
    /// </summary>
    public Sprite GetSprite(string name)
    {
        if (PatchedKeys.ContainsKey(name))
        {
            string patch_root = Application.persistentDataPath + "/patches/";

            AssetBundle s = AssetBundle.LoadFromFile(patch_root + name);

            GameDebug.Log(string.Format("Texture {0} Replace by patch", name));

            Texture2D tex = s.mainAsset as Texture2D;

            Sprite r = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));

            s.Unload(false);

            return r;
        }

        return null;
    }

    public bool HasRes(string name)
    {
        return PatchedKeys.ContainsKey(name);
    }


    /// <summary>
    /// Loads the key file first, so keys patched in earlier runs are usable even when no list URL
    /// is set and the method finishes at once.
    /// </summary>
    public void CheckUpdate()
    {
        this.LoadKeyInfo();
        if (string.IsNullOrEmpty(Info.PatchListURL))
        {         
            UpdateFinish = true;
        }
        else
        {
            UpdateFinish = false;
            StartCoroutine(GetPatchList());
        }
    }

    #region private 
    /// <summary>
    /// Inserts the key or overwrites its version, then rewrites the whole key file every time, so
    /// keys applied so far survive a failure midway through a patch.
    /// </summary>
    private void AddKey(HotRes hr,string version)
    {
        if (PatchedKeys.ContainsKey(hr.key))
        {
            PatchedKeys[hr.key].version = new PatchVersionCode(version, string.Empty);
        }
        else
        {
            PatchedKeys[hr.key] = new PatchedKey();
            PatchedKeys[hr.key].version = new PatchVersionCode(version, string.Empty);
            PatchedKeys[hr.key].key = hr.key;
        }

        this.SaveKeyInfo();
    }
    /// <summary>
    /// Records a fully applied patch and rewrites the whole applied list in PlayerPrefs.
    /// </summary>
    private void AddPatchedPatch(PatchVersionCode pv)
    {
        PatchedPatches.Add(pv);
        this.RefreshPatchInfo();
    }
    void Awake()
    {        
        CurVersion = new PatchVersionCode(Info.GetVersionString(), string.Empty);
    }

    /// <summary>
    /// Applies VersionedPatches in ascending order. Each patch gets up to six download-and-apply
    /// attempts, since retry_time runs from 0 to 5 before each increment. The first patch that
    /// exhausts its attempts stops the loop, so no later patch is tried.
    /// </summary>
    IEnumerator BeginPatch()
    {
        string patch_root = Application.persistentDataPath + "/patches";
        if (!Directory.Exists(patch_root))
        {
            Directory.CreateDirectory(patch_root);
        }
        patch_root += "/";
        GameDebug.Log(patch_root);
        if (VersionedPatches.Count == 0)
        {
            GameDebug.Log("No Patches Needed");
        }
        bool ErrorOnPatch = false;
        foreach (PatchVersionCode pv in VersionedPatches)
        {
            int retry_time = 0;
            bool suc = false;
            while (!suc && retry_time <= 5)
            {
                retry_time++;
                using (WWW pp = new WWW(pv.url + this.RandomPostFix()))
                {
                    yield return pp;

                    if (!string.IsNullOrEmpty(pp.error))
                    {
                        GameDebug.LogError(string.Format("Download Patch {0} Error : {1}", pv.url, pp.error));
                        // Moves on to the next attempt of the while loop.
                        continue;
                    }

                    // The local name is the lowercased URL with '/' and ':' replaced by '_', e.g.
                    // 'a:b/c' becomes 'a_b_c'.
                    string temp_file = pv.url.ToLower().Replace("/", "_").Replace(":", "_").Trim();

                    string patch_file = patch_root + temp_file;

                    File.WriteAllBytes(patch_file, pp.bytes);

                    try
                    {
                        using (FileStream fs = new FileStream(patch_file, FileMode.Open))
                        {
                            BinaryFormatter baseFormatter = new BinaryFormatter();
                            // The binder limits what Deserialize may create; any other type
                            // throws, and the catch below counts that as a failed attempt.
                            baseFormatter.Binder = new HotResBinder();

                            GameDebug.Log(fs.Length);

                            // The stream order is fixed: version, a second string that is only
                            // logged, the record count, then that many HotRes objects.
                            string version = Convert.ToString(baseFormatter.Deserialize(fs));

                            string tar = Convert.ToString(baseFormatter.Deserialize(fs));

                            int count = Convert.ToInt32(baseFormatter.Deserialize(fs));

                            if (version != pv.version)
                            {
                                GameDebug.LogError(string.Format("Patch {0} version is {1}, Patch List is {2}", pv.url, version, pv.version));
                                // This continue targets the retry loop, so a version mismatch
                                // downloads the patch again.
                                continue;
                            }

                            GameDebug.Log(string.Format("Patch {0} version {1} tar {2} count {3}", pv.url, version, tar, count));

                            for (int i = 0; i < count; ++i)
                            {
                                HotRes hr = baseFormatter.Deserialize(fs) as HotRes;

                                string new_file = patch_root + hr.key;

                                // A key that resolves outside the patches folder skips only that
                                // record, not the patch.
                                if (!IsInsideDir(patch_root, new_file))
                                {
                                    GameDebug.LogError(string.Format("Patch {0} File {1} has an invalid name", pv.url, hr.key));
                                    continue;
                                }

                                string md5 = System.BitConverter.ToString(new MD5CryptoServiceProvider().ComputeHash(hr.data)).Replace("-", string.Empty);

                                // A mismatch throws, so the catch retries the whole patch; records
                                // already written in this attempt stay on disk and in PatchedKeys.
                                if (md5 != hr.md5)
                                {
                                    GameDebug.LogError(string.Format("Patch {0} File {1} md5 check failed, data md5 {2} record md5 {3}", pv.url, hr.key, md5, hr.md5));
                                    throw new Exception(string.Format("Patch {0} File {1} md5 check failed", pv.url, hr.key));
                                }

                                if (File.Exists(new_file))
                                {
                                    File.Delete(new_file);
                                }

                                File.WriteAllBytes(new_file, hr.data);

                                FileCompression.Decompress(new_file, new_file);

                                this.AddKey(hr, version);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        GameDebug.LogError(string.Format("Error on Patch {0} deserialize : {1}", pv.url, e.ToString()));
                        continue;
                    }
                }
                // Reached only when no continue fired during this attempt.
                suc = true;
            }
            if (!suc)
            {
                ErrorOnPatch = true;
                break;
            }

            this.AddPatchedPatch(pv);
        }

        if (!ErrorOnPatch)
        {
            this.UpdateFinish = true;
        }
        else
        {
            // Failure is reported to UpdateProgressEvent with this tip key and 0, and UpdateFinish
            // stays false.
            this.SigPro("UI21206", 0);
        }

        yield return null;
    }

    /// <summary>
    /// 移除已经热更新的Patch
    /// </summary>
    private void ClearPatchedPatch()
    {
        for (int i = 0; i < VersionedPatches.Count; )
        {
            if (VersionedPatches[i] < CurVersion)
            {
                VersionedPatches.RemoveAt(i);
            }
            else
            {
                bool find = false;
                foreach (PatchVersionCode pv in PatchedPatches)
                {
                    if (pv == VersionedPatches[i])
                    {
                        VersionedPatches.RemoveAt(i);
                        find = true;
                        break;
                    }
                }
                if (find)
                {
                    continue;
                }
                ++i;
            }
        }
    }

    /// <summary>
    /// Maps the &lt; and == operators of PatchVersionCode to -1, 0 and 1 for List.Sort.
    /// </summary>
    private int CompareVersion(PatchVersionCode left, PatchVersionCode right)
    {
        if (left < right)
        {
            return -1;
        }
        else if (left == right)
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// patch_root already ends with '/'; comparing full paths rejects keys such as '../x', and any
    /// exception from path resolution gives false.
    /// </summary>
    private static bool IsInsideDir(string dir, string file)
    {
        try
        {
            string root = Path.GetFullPath(dir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(file).StartsWith(root, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the same uppercase, dash-free hex form that BeginPatch checks, computed for a file
    /// on disk.
    /// </summary>
    private string GenMd5Str(string path)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] hash = md5.ComputeHash(File.ReadAllBytes(path));
        return System.BitConverter.ToString(hash).Replace("-", string.Empty);
    }

    /// <summary>
    /// Appends a query value from 0 to 9998, since the int overload of Range excludes its maximum,
    /// to vary the URL.
    /// </summary>
    private string RandomPostFix()
    {
        return "?nocache=" + UnityEngine.Random.Range(0, 9999);
    }
    /// <summary>
    /// Each line needs at least two tab fields. The first empty line ends the list, and a shorter
    /// line stops parsing but keeps earlier entries. Sorting, loading applied versions and
    /// filtering all run before BeginPatch starts.
    /// </summary>
    IEnumerator GetPatchList()
    {
        WWW www_pl = new WWW(Info.PatchListURL + this.RandomPostFix());

        yield return www_pl;

        GameDebug.Log("PatchListURL :" + Info.PatchListURL);

        if (!string.IsNullOrEmpty(www_pl.error))
        {
            GameDebug.LogWarning("Error on download patch list : " + www_pl.error);
            //暂时容错，如果下载不到PatchList认为是更新成功
            UpdateFinish = true;
        }
        else
        {
            using (StringReader sr = new StringReader(www_pl.text))
            {
                this.VersionedPatches.Clear();
                string patch = sr.ReadLine();
                while (!string.IsNullOrEmpty(patch))
                {
                    string[] arr = patch.Split('\t');
                    if (arr.Length < 2)
                    {
                        GameDebug.LogError("Error On Parse PatchURL : " + patch);
                        break;
                    }
                    PatchVersionCode pv = new PatchVersionCode(arr[0], arr[1]);
                   
                    VersionedPatches.Add(pv);
                    patch = sr.ReadLine();
                }
            }
            
            VersionedPatches.Sort(CompareVersion);

            this.LoadPatchedInfo();

            this.ClearPatchedPatch();

            StartCoroutine(this.BeginPatch());
            
        }
        // Disposed on both paths, after the text has been parsed.
        www_pl.Dispose();
    }

    /// <summary>
    /// Parses 'key|version' lines and leaves out keys older than CurVersion. A line without '|'
    /// throws, which stops parsing but keeps the keys read so far.
    /// </summary>
    private void LoadKeyInfo()
    {
        string key_file = Application.persistentDataPath + "/" + HotUpdater.PatchedKeyFile;
        if (File.Exists(key_file))
        {
            try
            {
                string[] arr = File.ReadAllText(key_file).Split('\n');
                foreach (string info in arr)
                {
                    if (string.IsNullOrEmpty(info))
                    {
                        continue;
                    }
                    string[] arr_info = info.Split('|');
                    PatchedKey pk = new PatchedKey();
                    pk.key = arr_info[0];
                    pk.version = new PatchVersionCode(arr_info[1], string.Empty);
                    if (!(pk.version < CurVersion))
                    {
                        PatchedKeys[pk.key] = pk;
                    }
                }
            }
            catch (Exception e)
            {
                GameDebug.LogError("Error on loading key info: " + e.ToString());
            }
        }
    }

    private void LoadPatchedInfo()
    {
        // An empty or missing value leaves PatchedPatches as it is.
        string pi = PlayerPrefs.GetString(PatchedInfoKey);
        if (!string.IsNullOrEmpty(pi))
        {
            PatchedPatches.Clear();
            string[] arr = pi.Split('|');
            foreach (string itm in arr)
            {
                PatchVersionCode pv = new PatchVersionCode(itm, string.Empty);
                PatchedPatches.Add(pv);
            }
            PatchedPatches.Sort(CompareVersion);
        }
    }

    /// <summary>
    /// Joins versions with '|' and no trailing separator, e.g. 1.0.1 and 1.0.2 give '1.0.1|1.0.2',
    /// the form LoadPatchedInfo splits.
    /// </summary>
    private void RefreshPatchInfo()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < PatchedPatches.Count; ++i)
        {
            if (i != PatchedPatches.Count - 1)
            {
                sb.Append(PatchedPatches[i].version + "|");
            }
            else
            {
                sb.Append(PatchedPatches[i].version);
            }
        }
        PlayerPrefs.SetString(PatchedInfoKey, sb.ToString());
    }

    /// <summary>
    /// Writes every entry, each ending in '\n', matching the split in LoadKeyInfo; write errors are
    /// only logged.
    /// </summary>
    private void SaveKeyInfo()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, PatchedKey> kvp in PatchedKeys)
        {
            sb.Append(string.Format("{0}|{1}\n", kvp.Value.key, kvp.Value.version.version));
        }

        try
        {
            File.WriteAllText(Application.persistentDataPath + "/" + HotUpdater.PatchedKeyFile, sb.ToString());
        }
        catch (Exception e)
        {
            GameDebug.LogError("Erron on SaveKeyInfo: " + e.ToString());
        }
    }
    
    /// <summary>
    /// Does nothing when no handler is subscribed.
    /// </summary>
    private void SigPro(string tip, float pro)
    {
        if (UpdateProgressEvent != null)
        {
            UpdateProgressEvent(tip, pro);
        }
    }

    /// <summary>
    /// 只允许补丁文件中出现的类型
    /// </summary>
    private sealed class HotResBinder : SerializationBinder
    {
        /// <summary>
        /// Matches on type name only and ignores assemblyName, so the four accepted types resolve
        /// whatever assembly the stream names.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(HotRes).FullName)
            {
                return typeof(HotRes);
            }
            if (typeName == typeof(string).FullName)
            {
                return typeof(string);
            }
            if (typeName == typeof(int).FullName)
            {
                return typeof(int);
            }
            if (typeName == typeof(byte[]).FullName)
            {
                return typeof(byte[]);
            }
            throw new SerializationException("Unexpected type in patch: " + typeName);
        }
    }
    #endregion
}
