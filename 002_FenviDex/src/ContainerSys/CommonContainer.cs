/*
 * Keeps inspector-assigned objects and strings in named groups and, after Init, looks objects up
 * by lowercase name. It also loads single objects from asset bundles through Bundle.single,
 * checking its cache queue first. The group lists are filled in the editor. Init must run before
 * GetObject or IsExistObj can find anything. Subclasses such as the animation container reuse the
 * bundle path.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace ContainerSys
{
    public class CommonContainer : MonoBehaviour
    {
        /// <summary>
        /// Serializable so Unity can show and save these groups in the inspector.
        /// </summary>
        [System.Serializable]
        public class ObjGroup
        {
            public string Name;
            public string Type;
            public List<UnityEngine.Object> Objs = new List<UnityEngine.Object>();
        }

        [System.Serializable]
        public class StringGroup
        {
            public string Name;
            public string Type;
            public List<string> Texts = new List<string>();
        }

        /// <summary>
        /// 新加入object时，是否需要经过bundle加载true/false
        /// </summary>
        public static bool IsNewLoad = true;
        public bool UseBundle;


        public List<ObjGroup> ObjGroups = new List<ObjGroup>();
        public List<StringGroup> StringGroups = new List<StringGroup>();

        private Dictionary<string, Object> objectMap = new Dictionary<string, Object>();
        private Dictionary<string, string> stringMap = new Dictionary<string, string>();

        /// <summary>
        /// Each entry pairs a name with a loaded object; GetObjFromCache scans the entries in queue
        /// order.
        /// </summary>
        private Queue<KeyValuePair<string, Object>> objCache = new Queue<KeyValuePair<string, Object>>();//加载数据缓冲容器
        protected int cacheSize = 20;

        #region 资源加载

        public void AddToCache(string name, Object obj)
        {
        }

        /// <summary>
        /// Linear search by exact name; the first match wins, and null means a miss.
        /// </summary>
        public Object GetObjFromCache(string name)
        {
            for (int i = 0, icnt = objCache.Count; i < icnt; i++)
            {
                var obj = objCache.ElementAt(i);
                if (obj.Key == name)
                    return obj.Value;
            }
            return null;
        }

        /// <summary>
        /// 清空资源
        /// </summary>
        public void ClearCache()
        {
            foreach (var obj in objCache)
            {
                DeleteObj(obj.Value);
            }
            objCache.Clear();
        }


        void DeleteObj(Object obj)
        {
            if (obj.GetType() == typeof(GameObject))
            {
            }
        }

        /// <summary>
        ///  通过abName用cache方式加载
        ///  用于音效、语音、动画、图集
        /// </summary>
        /// <param name="objName"></param>
        /// <param name="objType"></param>
        /// <param name="path"></param>
        /// <param name="needObjRefCache"></param>
        /// <param name="UseUnloadTrue"></param>
        /// <returns></returns>
        public Object GetBaseObjByBundle(string objName, string objType, string path, bool needObjRefCache = false, bool UseUnloadTrue = false)
        {
            // The cache is checked first. On a miss, LoadObject is given objName and path +
            // objName; for example, path animations/ and name ani@run give animations/ani@run.
            var targetObj = GetObjFromCache(objName);
            if (targetObj == null)
            {
                targetObj = Bundle.single.LoadObject(objName, path + objName, objType, needObjRefCache, UseUnloadTrue);
                // A failed load is logged with path and name and returns null without reaching
                // AddToCache.
                if (targetObj == null)
                {
                    GameDebug.LogWarning(path + ":" + objName + " can't find");
                    return null;
                }
                AddToCache(objName, targetObj);
            }
            return targetObj;
        }

        /// <summary>
        /// 判断是否存在
        /// </summary>
        /// <param name="objName">单包中资源的名称</param>
        /// <param name="extendName">扩展名</param>
        /// <param name="path">路径</param>
        /// <returns></returns>
        public bool IsExistBaseObjByBundle(string objName, string extendName, string path)
        {
            // Only the bundle is queried; neither the cache nor objectMap is consulted.
            return Bundle.single.IsExistObject(path + objName, extendName);
        }
        #endregion

        public Dictionary<string, Object> ObjectMap
        {
            get
            {
                return objectMap;
            }
        }

        public Object GetObject(string str)
        {
            Object obj = null;
            // Keys are lowercased both here and in Init, so lookups ignore case. A miss is logged
            // in red rich text and returns null.
            if (objectMap.TryGetValue(str.ToLower(), out obj) == false)
            {
                GameDebug.Log("<color=#ff0000>can not found '" + str.ToLower() + "'</color>");
                return null;
            }
            return obj;
        }

        public bool IsExistObj(string str)
        {
            return objectMap.ContainsKey(str.ToLower());
        }
 
        /// <summary>
        /// Null slots in a group are skipped. Dictionary.Add throws on a repeated key, so object
        /// names must be unique ignoring case and strings must be unique exactly. For the same
        /// reason, a second call to Init throws once any entry is present.
        /// </summary>
        public void Init()
        {
            foreach (var group in ObjGroups)
            {
                foreach (var o in group.Objs)
                {
                    if (o == null) continue;
                    objectMap.Add(o.name.ToLower(), o);
                }
            }
            foreach (var group in StringGroups)
            {
                foreach (var str in group.Texts)
                {
                    stringMap.Add(str, str);
                }
            }
        }
    }

}
