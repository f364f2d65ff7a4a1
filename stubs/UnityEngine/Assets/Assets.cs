// Stand-in for the Unity engine: TextAsset, Resources and AssetBundle, served from plain files.
//   Resources.Load("UI/PageHome") looks in <RootFolder>/Data/Resources for UI/PageHome.* .
//   An asset bundle file is a zip of asset files, or a directory of them; a name finds the entry whose
//   path or file name (without extension, any case) matches.
// What a file becomes: the type asked for, else by extension: .prefab -> GameObject (layout file, see
// LayoutLoader.cs); .png/.jpg/.tga -> Texture2D; .mat -> Material; .wav/.mp3/.ogg -> AudioClip;
// .anim -> AnimationClip; "AssetBundleManifest" or .manifest -> AssetBundleManifest (lines
// "bundle<TAB>hash<TAB>dep,dep"); anything else -> TextAsset (text and bytes). Art asked for by type and
// missing (Texture, Sprite, AudioClip, Material, Font, ...) comes back as a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { m_Bytes = bytes; this.name = name; }

        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public byte[] bytes => (byte[])m_Bytes.Clone();

        public override string ToString() => text;
    }

    internal static class AssetFiles
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        internal static bool IsArt(Type t) =>
            typeof(Texture).IsAssignableFrom(t) || t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Material)
            || t == typeof(Font) || t == typeof(AnimationClip) || t == typeof(Shader) || t == typeof(Mesh);

        internal static Object Placeholder(Type t, string name)
        {
            if (t == typeof(Sprite)) return Sprite.Placeholder(name);
            if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(4, 4) { name = name };
            if (t == typeof(RenderTexture)) return new RenderTexture(4, 4, 0) { name = name };
            if (t == typeof(Material)) return new Material(Shader.Find("Standard")) { name = name };
            if (t == typeof(Shader)) return Shader.Find(name);
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }

        // makes an asset of the wanted type from a file's bytes; key caches it (assets load once)
        internal static Object Make(string key, string fileName, Func<byte[]> read, Type want, Func<string, byte[]> sibling)
        {
            lock (s_Cache)
            {
                if (key != null && s_Cache.TryGetValue(key, out Object cached) && cached != null && (want == null || want.IsInstanceOfType(cached)))
                    return cached;
            }
            string name = Path.GetFileNameWithoutExtension(fileName);
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            Object o;
            if (want == typeof(AssetBundleManifest) || name == "AssetBundleManifest" || ext == ".manifest")
                o = AssetBundleManifest.Parse(Encoding.UTF8.GetString(read()), name);
            else if (want == typeof(GameObject) || ((want == null || want == typeof(Object)) && ext == ".prefab"))
                o = LayoutLoader.Load(Encoding.UTF8.GetString(read()), name);
            else if (want == typeof(TextAsset) || ((want == null || want == typeof(Object)) && !IsArtExtension(ext)))
                o = new TextAsset(read(), name);
            else if (want != null && want != typeof(Object))
            {
                if (!IsArt(want)) return null;
                o = Placeholder(want, name);
                if (o is Texture2D t2) t2.LoadImage(read());
            }
            else o = Placeholder(ArtType(ext), name);
            if (key != null && o != null) lock (s_Cache) s_Cache[key] = o;
            return o;
        }

        static bool IsArtExtension(string ext) => ArtType(ext) != null;

        static Type ArtType(string ext)
        {
            switch (ext)
            {
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": return typeof(Texture2D);
                case ".mat": return typeof(Material);
                case ".wav": case ".mp3": case ".ogg": return typeof(AudioClip);
                case ".anim": return typeof(AnimationClip);
                default: return null;
            }
        }

        // the file under dir whose relative path without extension is path (case-insensitive)
        internal static string FindFile(string dir, string path)
        {
            path = path.Replace('\\', '/').Trim('/');
            string sub = Path.GetDirectoryName(path) ?? "";
            string folder = Path.Combine(dir, sub);
            if (!Directory.Exists(folder)) return null;
            string file = Path.GetFileName(path);
            string exact = Path.Combine(folder, file);
            if (File.Exists(exact) && Path.GetExtension(file).Length > 0) return exact;
            foreach (string f in Directory.GetFiles(folder))
                if (string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileName(f), file, StringComparison.OrdinalIgnoreCase))
                    return f;
            return null;
        }
    }

    public static class Resources
    {
        static string Folder => Path.Combine(Application.dataPath, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            string file = AssetFiles.FindFile(Folder, path);
            // A missing file asked for as an art type comes back as a blank placeholder named
            // after the path's last part in this stub, while Unity's Resources.Load returns null
            // for any path it cannot find.
            if (file == null)
                return AssetFiles.IsArt(systemTypeInstance) ? AssetFiles.Placeholder(systemTypeInstance, Path.GetFileName(path)) : null;
            return AssetFiles.Make("res:" + file + ":" + systemTypeInstance?.Name, file, () => File.ReadAllBytes(file), systemTypeInstance, null);
        }

        // every loaded object of the type, in the scene or not
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in Engine.FindAll(typeof(T), true)) list.Add((T)o);
            return list.ToArray();
        }

        /// <summary>
        /// Nothing is unloaded in this stub: the operation is returned already finished, while
        /// Unity frees assets that nothing references and completes the operation later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }
    }

    public sealed class AssetBundle : Object
    {
        static int s_NextBundle;
        readonly int m_Id = ++s_NextBundle;
        readonly Dictionary<string, Func<byte[]>> m_Entries = new Dictionary<string, Func<byte[]>>(StringComparer.OrdinalIgnoreCase);
        readonly List<string> m_Order = new List<string>();
        ZipArchive m_Zip;

        AssetBundle() { }

        void Add(string entryPath, Func<byte[]> read)
        {
            entryPath = entryPath.Replace('\\', '/');
            if (m_Entries.ContainsKey(entryPath)) return;
            m_Entries[entryPath] = read;
            m_Order.Add(entryPath);
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (Directory.Exists(path))
            {
                var b = new AssetBundle { name = Path.GetFileName(path.TrimEnd('/', '\\')) };
                foreach (string f in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                {
                    string file = f;
                    b.Add(Path.GetRelativePath(path, f), () => File.ReadAllBytes(file));
                }
                return b;
            }
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            AssetBundle zb = FromZip(new MemoryStream(File.ReadAllBytes(path)));
            if (zb != null) zb.name = Path.GetFileName(path);
            return zb;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null) return null;
            return FromZip(new MemoryStream(binary, false));
        }

        static AssetBundle FromZip(Stream s)
        {
            ZipArchive zip;
            try { zip = new ZipArchive(s, ZipArchiveMode.Read); }
            catch (InvalidDataException)
            {
                Debug.LogError("The asset bundle is not a zip archive.");
                return null;
            }
            var b = new AssetBundle { m_Zip = zip };
            foreach (ZipArchiveEntry e in zip.Entries)
            {
                if (e.FullName.EndsWith("/")) continue;
                ZipArchiveEntry entry = e;
                b.Add(e.FullName, () =>
                {
                    using (Stream es = entry.Open())
                    using (var ms = new MemoryStream())
                    {
                        es.CopyTo(ms);
                        return ms.ToArray();
                    }
                });
            }
            return b;
        }

        string Match(string name)
        {
            if (name == null) return null;
            name = name.Replace('\\', '/');
            if (m_Entries.ContainsKey(name)) return name;
            foreach (string p in m_Order)
            {
                string noExt = p.Substring(0, p.Length - Path.GetExtension(p).Length);
                if (string.Equals(noExt, name, StringComparison.OrdinalIgnoreCase)) return p;
            }
            foreach (string p in m_Order)
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(p), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileName(p), name, StringComparison.OrdinalIgnoreCase)
                    || p.EndsWith("/" + name, StringComparison.OrdinalIgnoreCase))
                    return p;
            }
            return null;
        }

        public bool Contains(string name) => Match(name) != null;

        public string[] GetAllAssetNames()
        {
            var names = new string[m_Order.Count];
            for (int i = 0; i < names.Length; i++) names[i] = m_Order[i].ToLowerInvariant();
            return names;
        }

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

        public Object LoadAsset(string name, Type type)
        {
            if (m_Destroyed) return null;
            string p = Match(name);
            if (p == null) return null;
            return AssetFiles.Make("bundle" + m_Id + ":" + p + ":" + type?.Name, p, m_Entries[p], type, null);
        }

        public Object[] LoadAllAssets()
        {
            var list = new List<Object>();
            foreach (string p in m_Order)
            {
                Object o = LoadAsset(p);
                if (o != null) list.Add(o);
            }
            return list.ToArray();
        }

        // the bundle's first asset
        public Object mainAsset => m_Order.Count > 0 ? LoadAsset(m_Order[0]) : null;

        /// <summary>
        /// The argument is ignored in this stub: objects already loaded from the bundle stay usable
        /// and stay in the shared cache, while Unity destroys them when unloadAllLoadedObjects is
        /// true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Zip?.Dispose();
            m_Zip = null;
            m_Destroyed = true;
        }
    }

    public struct Hash128
    {
        readonly ulong m_A, m_B;
        internal Hash128(ulong a, ulong b) { m_A = a; m_B = b; }
        public bool isValid => m_A != 0 || m_B != 0;
        public override string ToString() => m_A.ToString("x16") + m_B.ToString("x16");
    }

    // the bundle list and hashes come from a manifest text file: one "bundleName<TAB>hash" line each
    public sealed class AssetBundleManifest : Object
    {
        internal readonly Dictionary<string, Hash128> m_Bundles = new Dictionary<string, Hash128>(StringComparer.OrdinalIgnoreCase);

        public Hash128 GetAssetBundleHash(string assetBundleName) =>
            m_Bundles.TryGetValue(assetBundleName, out Hash128 h) ? h : default(Hash128);
        internal readonly Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        public string[] GetAllDependencies(string assetBundleName) =>
            m_Dependencies.TryGetValue(assetBundleName, out string[] d) ? (string[])d.Clone() : new string[0];

        // "bundleName<TAB>hash<TAB>dependency,dependency" lines; hash and dependencies optional
        internal static AssetBundleManifest Parse(string text, string name)
        {
            var m = new AssetBundleManifest { name = name };
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim('\r');
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string[] p = line.Split('\t');
                ulong a = 0, b = 0;
                string hash = p.Length > 1 && p[1].Length > 0 ? p[1] : p[0];
                // The hash column is not taken as a stored hash value. Its characters are folded
                // into two sums, or the bundle name's characters when the column is missing or
                // empty. For example, "ab" gives a = 97*31+98 = 3105 and b = (97+1)*131+98+1 =
                // 12937. Unity's manifest instead reports a hash computed when the bundle is
                // built.
                foreach (char ch in hash) { a = a * 31 + ch; b = b * 131 + ch + 1; }
                m.m_Bundles[p[0]] = new Hash128(a, b);
                m.m_Dependencies[p[0]] = p.Length > 2 && p[2].Length > 0 ? p[2].Split(',') : new string[0];
            }
            return m;
        }
    }
}
