/*
 * Loads assets either from asset bundles on disk or from Resources, depending on the static
 * GIsUseBundle flag, which Awake copies from the inspector field. With bundles on, Init must run
 * first: it reads the manifest, and every later dependency lookup goes through that manifest.
 * LoadObject then checks the update manager's resource list, then the object cache, and finally
 * loads the dependency bundles followed by the target bundle. Loaded bundles and objects live in
 * one ResourceCacheManager, which Update ticks every frame. Entries are released through
 * UnloadAssetBundleRes, RemoveSceneBundleCache and ClearCacheBeforeSceneChange.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源加载类：根据资源清单(AssetBundleManifest)加载资产包及其依赖项，
/// 通过ResourceCacheManager缓存已加载的包和对象；未启用Bundle时从Resources加载
/// </summary>
public class Bundle : MonoBehaviour
{
    /// <summary>
    /// AssetBundle初始化，将资产列表信息加载进来
    /// </summary>
    public void Init()
    {
        // Enabled reports this flag, and it is set before any loading starts.
        inited = true;
        if (GIsUseBundle)
        {
            // The manifest must exist before LoadCommonAB, because a bundle load in LoadObject
            // calls manifest.GetAllDependencies.
            LoadManifest();
        }
        LoadCommonAB();
    }
    private void LoadManifest()
    {
        string bundlePath = GetBundlePath("AssetBundleBuild");
        AssetBundle bundle = BundleFileLoader.LoadAssetBundleFile(bundlePath);
        // The root build bundle holds the manifest under this fixed asset name; if the asset is
        // not an AssetBundleManifest, the as cast leaves manifest null.
        manifest = bundle.LoadAsset("AssetBundleManifest") as AssetBundleManifest;
    }

    private void LoadCommonAB()
    {
        // 这些都是全局资源
        GameObject textAssetCon = (GameObject)LoadObject("textassetcontainer", "commonprefabs/textassetcontainer", ".prefab", false, false);
        // The loaded prefab is instantiated, the instance replaces the reference, and
        // DontDestroyOnLoad keeps that instance alive across scene loads.
        textAssetCon = ContainerSys.ContainerMonitor.Instantiate<GameObject>(textAssetCon);
        DontDestroyOnLoad(textAssetCon);
        // TryLoad is called on the instance's STR component right after it is created.
        textAssetCon.GetComponent<STR>().TryLoad();

        GameObject effCon = (GameObject)LoadObject("effectmanager", "commonprefabs/effectmanager", ".prefab", false, false);
        effCon = ContainerSys.ContainerMonitor.Instantiate<GameObject>(effCon);
        DontDestroyOnLoad(effCon);

        // With bundles on, the shader comes from the bundle shader/Greyscale_Stencil; otherwise
        // Shader.Find looks up UI/Grey.
        UiGreyShader = LoadShader("Greyscale_Stencil", "UI/Grey");
    }

    public string GetBundlePath(string basePath)
    {
        return ResUpdateTool.FullLocalPath(basePath);
    }
    public string GetSceneBundlePath(string basePath)
    {
        // Scene bundles sit under assetbundle/scene/ below the local root, e.g. "town.unity"
        // resolves to FullLocalPath("assetbundle/scene/town.unity").
        return ResUpdateTool.FullLocalPath("assetbundle/scene/" + basePath);
    }

    /// <summary>
    /// 资源读取,需要知道objName,对象的名称比如"main.prefab"中的"main",以及资源的目录bundleName如"assetbundle/prefab/unit/main.prefab"
    /// 中的"assetbundle/prefab/unit/main",还有扩的展文件名extendName比如main.prefab中的".prefab"。
    /// 使用Bundle时先查缓存，没有则从资产包读取；否则从Resources读取
    /// </summary>
    /// <param name="objName">对象的名称</param>
    /// <param name="bundleName">资源的目录</param>
    /// <param name="extendName">扩的展文件名</param>
    /// <returns></returns>
    public Object LoadObject(string objName, string bundleName, string extendName, bool needObjRefCache, bool UseUnloadTrue)
    {
        if (GIsUseBundle)
        {
            // Example: bundleName "Prefab/Unit/Main" with ".prefab" becomes
            // "resources/prefab/unit/main.prefab" after lowering. That string is the manifest
            // bundle name, the file path passed to GetBundlePath and the cache key.
            string path = directoryBegin + bundleName + extendName;
            path = path.ToLower();
            // When update checking is allowed, a path missing from the update manager's resource
            // list returns null with a warning before any cache or file access.
            if (ResUpdateManager.single.AllowCheckUpdate && !ResUpdateManager.single.IsExistRes(path))
            {
                GameDebug.LogWarning("Can't Find " + path);
                return null;
            }
            Object res = cacheMgr.GetResObjCache(path, objName, needObjRefCache);
            if (res != null)
                return res;

            return LoadObjectByBundle(path, objName, needObjRefCache, UseUnloadTrue);
        }
        else
        {
            // The Resources branch uses only objName and bundleName; extendName and both cache
            // flags are ignored.
            return LoadObjectFromResources(objName, bundleName);
        }
    }

    public bool IsExistObject(string objName, string extendName)
    {
        if (GIsUseBundle)
        {
            // Unlike LoadObject, the path is built from objName itself, so "ui/main" with
            // ".prefab" becomes "resources/ui/main.prefab".
            string path = directoryBegin + objName + extendName;
            path = path.ToLower();
            if (ResUpdateManager.single.AllowCheckUpdate)
            {
                return ResUpdateManager.single.IsExistRes(path);
            }
            else
            {
                // Without update checking, an object exists when the manifest has a valid hash for
                // that bundle name; this relies on Init having loaded the manifest.
                return manifest.GetAssetBundleHash(path).isValid;
            }
        }
        else
        {
            // Resources.Load actually loads the asset in order to test for it.
            return Resources.Load(objName) != null;
        }
    }

    /// <summary>
    /// 专门用来读取shader的
    /// </summary>
    /// <param name="fileName">对象的名称</param>
    /// <returns></returns>
    public Shader LoadShader(string fileName, string shaderName)
    {
        bool useBundle = GIsUseBundle;
        // An empty fileName falls back to Shader.Find even when bundles are on.
        if (useBundle && !string.IsNullOrEmpty(fileName))
        {
            // Shaders always load with object caching on, from the bundle
            // resources/shader/<name>.shader in lower case; e.g. "Foo" becomes
            // resources/shader/foo.shader.
            return (Shader)LoadObject(fileName, "shader/" + fileName, ".shader",true,false);
        }
        else
        {
            return Shader.Find(shaderName);
        }
    }

    /// <summary>
    /// 将缓存对象和其绑定的gameObject进行绑定，当gameObject被销毁时，src缓存减1
    /// </summary>
    /// <param name="fullObjName"></param>
    /// <param name="linkObj"></param>
    public void AddLinkAssetBundleRes(string fullObjName, GameObject linkObj)
    {
        // Without bundles there is no cache, so linking does nothing.
        if (GIsUseBundle)
        {
            cacheMgr.AddLinkAssetBundleRes(fullObjName, linkObj);
        }
    }

    public void UnloadAssetBundleRes(string fullObjName, GameObject linkObj = null)
    {
        if (GIsUseBundle)
        {
            cacheMgr.RemoveAssetBundleCache(fullObjName, linkObj);
        }
    }

    /// <summary>
    /// 依照明确的场景名称进行加载场景
    /// </summary>
    /// <param name="fileName"></param>
    public void LoadSceneByBundle(string fileName)
    {
        fileName = fileName.ToLower();
        // The name is lowercased before ".unity" is added, so "Town" looks up the manifest entry
        // assetbundle/scene/town.unity.
        string sceneAssetName = fileName+ ".unity";
         //载入使用了的资源包。
         string[] dependencyAssetBundles = single.manifest.GetAllDependencies("assetbundle/scene/" + sceneAssetName);
         if (dependencyAssetBundles != null)
         {
             for (int i = 0; i < dependencyAssetBundles.Length; ++i)
             {
                 // Each dependency is loaded and cached with needCache true before the scene
                 // bundle, so the scene's assets can resolve their references.
                 LoadAssetBundle(dependencyAssetBundles[i], GetBundlePath(dependencyAssetBundles[i]), null, true, false);
             }
         }

         // The scene bundle is cached under its bare name such as town.unity, which is the key
         // RemoveSceneBundleCache releases; the scene itself is not opened here.
         AssetBundle sceneBundle = LoadAssetBundle(sceneAssetName, GetSceneBundlePath(sceneAssetName), dependencyAssetBundles, true, false);
         if (sceneBundle == null)
         {
             GameDebug.LogError("Scene's bundle is null!");
             return;
         }
    }

    /// <summary>
    /// 关闭场景时释放缓存引用
    /// </summary>
    /// <param name="fileName"></param>
    public void RemoveSceneBundleCache(string fileName)
    {
        if (GIsUseBundle)
        {
            fileName = fileName.ToLower();
            string sceneAssetName = fileName + ".unity";
            // Releases the scene entry under the same key LoadSceneByBundle stored, then clears
            // the cache.
            cacheMgr.RemoveAssetBundleCache(sceneAssetName, null);
            cacheMgr.ClearCache();
        }
    }

    public int GetLivingBundleNum()
    {
        return cacheMgr.GetLivingBundleNum();
    }

    public void ClearCacheBeforeSceneChange()
    {
        cacheMgr.ClearCache();
    }

    protected void Update()
    {
        // Drives the cache manager's per-frame work while this component is active.
        cacheMgr.Update();
    }

    private string GetFullNameOfObject(string objName, System.Type objType)
    {
        // Maps a type to an extension under resources/, e.g. "UI/Icon" with Texture gives
        // "resources/ui/icon.png"; a type not listed gets no extension.
        objName = objName.ToLower();

        string fullName = "resources/" + objName;
        if (objType == typeof(GameObject))
            fullName += ".prefab";
        else if (objType == typeof(AnimationClip))
            fullName += ".fbx";
        else if (objType == typeof(AudioClip))
            fullName += ".mp3";
        else if (objType == typeof(Texture))
            fullName += ".png";
        else if (objType == typeof(TextAsset))
            fullName += ".bytes";
        else if (objType == typeof(Font))
            fullName += ".ttf";
        else if (objType == typeof(Shader))
            fullName += ".shader";

        return fullName;
    }

 
    /// <summary>
    /// 加载prefab的实现函数，１先载入依赖包，然后载入本身包，本身包包含object，将object从ab包里面load出来返回
    /// </summary>
    /// <param name="bundleName">包名</param>
    /// <param name="objName">包里的对象名</param>
    /// <param name="needCache">是否需要二层缓存</param>
    /// <returns>包里的对象</returns>
    Object LoadObjectByBundle(string bundleName, string objName, bool needCache, bool UseUnloadTrue)
    {
        // All dependencies the manifest reports for the bundle are loaded first, each with the
        // same cache flags as the target.
        string[] dependencies = manifest.GetAllDependencies(bundleName);
        if (dependencies != null)
        {
            foreach (string dependName in dependencies)
            {
                LoadAssetBundle(dependName, GetBundlePath(dependName), null, needCache, UseUnloadTrue);
            }
        }
        // The dependency list is stored in the target bundle's cache entry.
        AssetBundle bundle = LoadAssetBundle(bundleName, GetBundlePath(bundleName), dependencies, needCache, UseUnloadTrue);
        if (bundle == null)
        {
            return null;
        }

        // If the named asset is missing, the name of each asset in the bundle is logged and null
        // is returned, while the bundle stays cached.
        Object obj = bundle.LoadAsset(objName);
        if (obj == null)
        {
            Debug.LogWarning("Missing Obj From Bundle  " + bundleName);
            Object[] objList = bundle.LoadAllAssets();
            foreach (Object item in objList)
                Debug.LogWarning("---- " + item.name);
            return null;
        }
        // The object is renamed to the full bundle path, then cached under that path and objName,
        // the same pair LoadObject looks up first.
        obj.name = bundleName;

        cacheMgr.AddResObjCache(bundleName, objName, obj);

        return obj;
    }

    AssetBundle LoadAssetBundle(string bundleName, string fullPath, string[] depends, bool needCache, bool UseUnloadTrue)
    {
        // A cache hit returns the loaded bundle without reading the file again; a miss loads the
        // file and caches it together with its dependency list.
        LivingBundle result = cacheMgr.GetAssetBundleCache(bundleName, needCache);
        if (result != null)
            return result.bundle;

        AssetBundle bundle = BundleFileLoader.LoadAssetBundleFile(fullPath);
        if (bundle == null)
        {
            GameDebug.LogWarning("Missing Bundle  " + bundleName);
            return null;
        }
        cacheMgr.AddAssetBundleCache(bundleName, bundle, depends, needCache, UseUnloadTrue);
        return bundle;
    }

    private Object LoadObjectFromResources(string objName, string path)
    {
        // Paths containing _package are treated as folders that hold the object, e.g. "ui_package"
        // and "btn" load "ui_package/btn"; other paths load bundleName unchanged.
        if (path.Contains("_package"))
        {
            path = path + "/" + objName;
        }
        return Resources.Load(path);
    }

    static Dictionary<string, int> dictCollection = new Dictionary<string, int>();

    int timeRenderCount = 5;
    float timeRenderStart;
    float timeRenderStep = 1.0f;
    private void AddRefreshRenderScript()
    {
        // At most five passes, each once the unscaled time since timeRenderStart exceeds a
        // threshold that doubles after each pass: 1, 2, 4, 8 and 16 seconds.
        if (timeRenderCount > 0 && Time.unscaledTime - timeRenderStart > timeRenderStep)
        {
            timeRenderCount--;
            timeRenderStep *= 2;
            var objs = FindObjectsOfType(typeof(GameObject)) as GameObject[];
            foreach(var obj in objs){
                // Only root objects that do not yet have the component get one.
                if(obj.transform.parent == null && null == obj.GetComponent<BundleReapplyShader>()){
                    obj.AddComponent<BundleReapplyShader>();
                }
            }
        }
    }

    public void LogFile(string logFileName, string msg)
    {
    }

    public void LogABFile()
    {
        // The message holds the count of debugList entries, followed by each entry's name and
        // retain count.
        string msg = "AB Number: " + debugList.Count +"\n";
        foreach(var bundle in debugList)
        {
            msg += bundle.name + "  ref " + bundle.object_retain_count + "\n";
        }
        LogFile("ABLog.txt", msg);
    }

    protected void OnDestroy()
    {
        single = null;
    }

    public bool Enabled
    {
        get { return inited; }
    }

    void Awake()
    {
        single = this;

        DontDestroyOnLoad(gameObject);
        // The static flag takes the inspector value only here, so code that reads it before Awake
        // sees its default of true.
        GIsUseBundle = IsUseBundle;
    }
    public bool IsUseBundle = true;
    public Shader UiGreyShader;
    public static Bundle single;
    public static bool GIsUseBundle = true;
    /// <summary>
    /// Holds both cache layers: the loaded bundles and the objects loaded from them.
    /// </summary>
    private ResourceCacheManager cacheMgr = new ResourceCacheManager();
    public List<LivingBundle> debugList = new List<LivingBundle>();
    bool inited;
    string directoryBegin = "resources/";
    AssetBundleManifest manifest;
    Object fontCache;
}
