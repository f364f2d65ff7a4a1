/*
 * Loads effect template definitions from text assets and keeps track of the live effect instances
 * made from them. On Awake a single manager instance registers meshes and materials by lowercase
 * name and gathers the logic, GUI and editor text assets into one list. It parses each asset into
 * an EffTemplate keyed by lowercase asset name, either at once or spread over frames. Callers
 * create effects by template name through Add, which gives each new instance a rising integer uid
 * stored in dicEff, and later look up, reload or destroy them by that uid. The EffObj family holds
 * the per-element settings read from a template's XmlElements, with an optional inherited base
 * element, and each subclass clones its own prefab from the manager's prefab array when an effect
 * builds its children.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using EffectSys;


using FastBuf;

namespace EffectSys
{
    /// <summary>
    /// 單例特效管理器，負責需要的相關特效管理與調用，
    /// 主要包含解析 *.tas 檔，以及管理特效 Transform 的功能
    /// </summary>
    public class EffManager : MonoBehaviour
    {
        public bool useBundle = false; // 是否使用 bundle

        /// <summary>
        /// Assigned in Awake by the first manager and cleared in OnDestroy only by that same
        /// instance; the EffObj subclasses reach prefabs and externs through it, so it must be set
        /// before any template builds children.
        /// </summary>
        public static EffManager single; // 單例

        public Transform cam;
        public GameObject effect;
        public Material[] material;
        public Mesh[] mesh;
        public GameObject[] prefab;

        /// <summary>
        /// Ranges from 0 to 1; Parse sets 1 in one step, while ParseAsync raises it as templates
        /// are added and sets exactly 1 at the end.
        /// </summary>
        [HideInInspector]
        public float progress = 0f; // 解析進度

        /// <summary>
        /// Together with tasGUI and tasLogic these are copied into tas in Awake in the order logic,
        /// GUI, editor, which is the order Reload searches.
        /// </summary>
        public TextAsset[] tasEditor;
        public TextAsset[] tasGUI;
        public TextAsset[] tasLogic;

        public static bool active_evt = true;
        public static List<string> cantFound = new List<string>();

        public string[] texBundles;

        /// <summary>
        /// Turned off in OnApplicationQuit; while false, Add returns null, RemoveAll does nothing
        /// and PoolTextures fails.
        /// </summary>
        private bool activated = true; // 是否被激活
        /// <summary>
        /// Live effect instances keyed by the uid they were given at creation; the removal paths
        /// destroy the GameObject and drop the entry together.
        /// </summary>
        private Dictionary<int, Effect> dicEff = new Dictionary<int, Effect>();
        /// <summary>
        /// This table and the mesh table below are keyed by lowercased asset names filled in Awake;
        /// GetMaterial and GetMesh look up the given string as is, so callers must pass lowercase
        /// names.
        /// </summary>
        private Dictionary<string, Material> dicMaterial = new Dictionary<string, Material>();
        private Dictionary<string, Mesh> dicMesh = new Dictionary<string, Mesh>();
        /// <summary>
        /// Parsed templates keyed by lowercased text-asset name; Add, GetTemplate and PoolTextures
        /// lowercase their argument before the lookup, Reload does not.
        /// </summary>
        private Dictionary<string, EffTemplate> dicTemplate = new Dictionary<string, EffTemplate>();
        private List<TextAsset> tas = new List<TextAsset>();
        /// <summary>
        /// Starts at 0 and only advances when AddEffect stores a created effect, so a failed
        /// creation does not use up an id.
        /// </summary>
        private int uidNext;

        /// <summary>
        /// Built once in Start from SkillEffMgr_config rows: each effect name maps to a
        /// node-to-ShowLev table.
        /// </summary>
        public Dictionary<string, Dictionary<string, int>> effMgrDic;

        #region 增加特效

        /// <summary>
        /// 增加特效
        /// </summary>
        /// <param name="name">特效名稱</param>
        /// <param name="pos">位置</param>
        public Effect Add(string name, Vector3 pos)
        {
            // Free-standing effect: no unit Transform, and it never loops.
            return Add(name, null, pos, false);
        }

        /// <summary>
        /// 增加特效
        /// </summary>
        /// <param name="name">特效名稱</param>
        /// <param name="transUnit">單位 Transform</param>
        /// <param name="loop">是否循環</param>
        public Effect Add(string name, Transform transUnit, bool loop = false)
        {
            // Unit-attached form; the position passed on is Vector3.zero.
            return Add(name, transUnit, Vector3.zero, loop);
        }
        /// <summary>
        /// 增加特效
        /// </summary>
        /// <param name="name">特效名稱</param>
        /// <param name="transUnit">單位 Transform</param>
        /// <param name="pos">位置</param>
        /// <param name="loop">是否循環</param>
        public Effect Add(string name, Transform transUnit, Vector3 pos, bool loop = false)
        {
            // Once shutdown has begun no effect is created, and null is returned, the same result
            // as for an unknown name.
            if (!activated)
                return null;

            // Template keys are lowercase, so "Fire" and "fire" find the same template.
            name = name.ToLower();
            var template = default(EffTemplate);
            if (!dicTemplate.TryGetValue(name, out template))
            {
                GameDebug.LogWarning("can not found '" + name + "' effect");
                return null;
            }

            var effect = AddEffect(transUnit, pos, loop, template);
            return effect;
        }

        /// <summary>
        /// 增加特效
        /// </summary>
        /// <param name="transUnit">單位 Transform</param>
        /// <param name="pos">位置</param>
        /// <param name="loop">是否循環</param>
        /// <param name="template">特效模板</param>
        public Effect AddEffect(Transform transUnit, Vector3 pos, bool loop, EffTemplate template)
        {
            // The template builds the instance with the uid it will be stored under. The implicit
            // bool test treats a null or destroyed result as failure, in which case nothing is
            // stored and uidNext keeps its value.
            var effect = template.CreateEff(uidNext, transUnit, pos, loop);
            if (effect)
            {
                if (transUnit)
                {
                    // When the unit carries a UnitBase its Smr is copied onto the effect; units
                    // without one leave smr as the effect set it.
                    var unitBase = transUnit.GetComponent<UnitBase>();
                    if (unitBase != null)
                        effect.smr = unitBase.Smr;
                }

                // Dictionary.Add throws on an existing key; uniqueness relies on uidNext moving
                // forward after each stored effect.
                dicEff.Add(uidNext, effect);
                ++uidNext;
            }//--End If
            return effect;
        }

        #endregion 增加特效

        #region 查找特效

        /// <summary>
        /// 是否存在指定編號的特效實體
        /// </summary>
        /// <param name="uid">特效實體 ID</param>
        public bool Exist(int uid)
        {
            return dicEff.ContainsKey(uid);
        }

        /// <summary>
        /// 取得指定編號的特效實體
        /// </summary>
        /// <param name="uid">特效實體 ID</param>
        public Effect Get(int uid)
        {
            // Returns null when no live effect has the uid, including after it was removed.
            var eff = default(Effect);
            dicEff.TryGetValue(uid, out eff);
            return eff;
        }

        /// <summary>
        /// 取得對外掛設計師所提供的 GameObject
        /// </summary>
        /// <param name="name">prefab 名稱</param>
        public GameObject GetExtern(string name)
        {
            // The asset name and a path under Effect/Prefab/ with the .prefab extension are passed
            // to the bundle loader; a null result only logs, and the null goes back to the caller.
            var obj = Bundle.single.LoadObject(name, "Effect/Prefab/" + name, ".prefab", true, true) as GameObject;

            if (obj == null)
                GameDebug.LogError("Effect' GameObject is losed : " + name);

            return obj;
        }

        /// <summary>
        /// 取得指定名稱的材質球
        /// </summary>
        public Material GetMaterial(string name)
        {
            var material = default(Material);
            // No case folding here: keys were lowercased in Awake, so a mixed-case name returns
            // null.
            return dicMaterial.TryGetValue(name, out material) ? material : null;
        }

        /// <summary>
        /// 取得指定名稱的網格
        /// </summary>
        public Mesh GetMesh(string str)
        {
            var mesh = default(Mesh);
            // A missing name logs an error and returns null rather than throwing.
            if (!dicMesh.TryGetValue(str, out mesh))
                GameDebug.LogError("can not found mesh '" + str + "'");

            return mesh;
        }

        /// <summary>
        /// 取得指定名稱的特效模板
        /// </summary>
        /// <param name="name">特效名</param>
        public EffTemplate GetTemplate(string name)
        {
            var temp = default(EffTemplate);
            // An unknown name returns null without logging, unlike Add.
            return dicTemplate.TryGetValue(name.ToLower(), out temp) ? temp : null;
        }

        /// <summary>
        /// 取得指定名稱的圖片
        /// </summary>
        public Texture GetTex(string str, GameObject owner)
        {
            // Loaded from Effect/Texture/ with the .png extension.
            var tex = Bundle.single.LoadObject(str, @"Effect/Texture/" + str, ".png", true, true) as Texture;
            if (owner != null)
            {
                // Each call with an owner adds a new ContainerMonitor to it and hands over the
                // loaded texture, even when the load returned null; the error log comes
                // afterwards.
                var cskt = owner.AddComponent<ContainerSys.ContainerMonitor>();
                cskt.SetResObj(tex, owner);
            }//--End If

            if (tex == null)
                GameDebug.LogError("Effect' Texture is losed : " + str);

            return tex;
        }

        #endregion 查找特效

        #region 池化管理素材資源

        /// <summary>
        /// 將指定名稱特效貼圖池化
        /// </summary>
        /// <param name="eff">特效名</param>
        /// <param name="onlyScene">是否只限於 Scene 中擁有該特效貼圖才進行池化</param>
        public bool PoolTextures(string eff, bool onlyScene)
        {
            // Returns false, with an error log, after shutdown has begun or when no template has
            // the lowercased name.
            if (!activated)
            {
                GameDebug.LogError("Can not POOL effect texture");
                return false;
            }

            var template = default(EffTemplate);
            if (!dicTemplate.TryGetValue(eff.ToLower(), out template))
            {
                GameDebug.LogError("Can not found " + eff + " for POOL");
                return false;
            }
            // Pooling itself is delegated to the template, with onlyScene passed through
            // unchanged.
            template.PoolTextures(onlyScene);
            return true;
        }

        #endregion 池化管理素材資源

        #region 移除特效

        /// <summary>
        /// 重新載入指定名稱模板。相當於外部接口 reset();
        /// </summary>
        public void Reload(string name)
        {
            // The name is compared against lowercased template and asset names without being
            // lowercased itself, so it must already be lowercase to match anything.
            var uids = new List<int>();
            // Keys are collected first and removed afterwards because RemoveEff edits dicEff, and
            // changing a Dictionary while enumerating it throws InvalidOperationException.
            foreach (var pair in dicEff)
            {
                if (pair.Value.template.name.ToLower() != name)
                    continue;

                uids.Add(pair.Key);
            }

            // Live instances of the template are destroyed before the source text is checked, so
            // they are gone even when the reload stops early below.
            foreach (var uid in uids)
                RemoveEff(uid);

            var str = default(string);
            // Takes the first asset in tas order whose lowercased name matches.
            for (var i = 0; i < tas.Count; ++i)
            {
                if (tas[i].name.ToLower() == name)
                {
                    str = tas[i].text;
                    break;
                }//--End If
            }//--End Loop if

            // Without text the old template stays registered.
            if (string.IsNullOrEmpty(str))
                return;

            // Only a template that was parsed before can be reloaded; a name that was never
            // registered is not added here.
            if (!dicTemplate.ContainsKey(name))
                return;

            // Remove then Add replaces the entry with a freshly parsed template, so instances
            // created afterwards use the new definition.
            dicTemplate.Remove(name);
            dicTemplate.Add(name, new EffTemplate(name, str));

            GameDebug.Log("Succeeded reload effect '" + name + "'");
        }

        /// <summary>
        /// 移除所有已經實化的特效實體
        /// </summary>
        public void RemoveAll()
        {
            if (!activated)
                return;

            // Keys are copied first for the same enumeration reason as in Reload.
            var uids = new List<int>();
            foreach (var pair in dicEff)
                uids.Add(pair.Key);

            foreach (var uid in uids)
                RemoveEff(uid);

            dicEff.Clear();
        }

        /// <summary>
        /// 移除指定編號的特效實體
        /// </summary>
        /// <param name="uid">特效實體 ID</param>
        public void RemoveEff(int uid)
        {
            var eff = default(Effect);
            // Unknown or already removed uids are ignored.
            if (!dicEff.TryGetValue(uid, out eff))
                return;

            // Object.Destroy takes effect at the end of the frame, while the entry leaves dicEff
            // at once, so Exist and Get report the effect gone immediately.
            Destroy(eff.gameObject);
            dicEff.Remove(uid);
        }

        public void RemoveEffNextFrame(int uid)
        {
            // The removal runs in a coroutine on this manager, so it depends on the manager
            // staying active until the frame ends.
            StartCoroutine(_RemoveEffNextFrame(uid));
        }

        private IEnumerator _RemoveEffNextFrame(int uid)
        {
            // WaitForEndOfFrame resumes after the current frame has rendered; if the uid was
            // removed in the meantime, RemoveEff simply returns.
            yield return new WaitForEndOfFrame();
            RemoveEff(uid);
        }

        /// <summary>
        /// 延遲移除
        /// </summary>
        /// <param name="uid">特效實體 ID</param>
        public void RemoveEffDelayed(int uid)
        {
            var eff = default(Effect);
            if (!dicEff.TryGetValue(uid, out eff))
                return;

            // The effect's own DelayedDestroy runs first, then the GameObject is destroyed and the
            // uid forgotten.
            eff.DelayedDestroy();
            Destroy(eff.gameObject);
            dicEff.Remove(uid);
        }

        #endregion 移除特效

        #region 設定攝影機

        /// <summary>
        /// 設定攝影機
        /// </summary>
        public void SetCamera(string tag)
        {
            // FindGameObjectWithTag returns null when no object has the tag, and reading transform
            // then throws NullReferenceException.
            cam = GameObject.FindGameObjectWithTag(tag).transform;
        }

        /// <summary>
        /// 設定攝影機
        /// </summary>
        public void SetCamera(Transform transCam)
        {
            cam = transCam;
        }

        #endregion 設定攝影機

        #region 内部接口 Unity

        private void Awake()
        {
            // A second manager, for example one in a scene loaded later, destroys its own
            // GameObject and returns, so the first instance and its tables stay in use.
            if (single)
            {
                Destroy(gameObject);
                return;
            }//--End If

            single = this;

            // The manager survives scene loads, so templates are parsed once per run.
            DontDestroyOnLoad(gameObject);

            // Dictionary.Add throws when two meshes, or two materials below, have names that match
            // after lowercasing.
            foreach (var mesh in this.mesh)
                dicMesh.Add(mesh.name.ToLower(), mesh);

            foreach (var material in this.material)
                dicMaterial.Add(material.name.ToLower(), material);

            // Parse and ParseAsync read from tas, so it must be filled before either starts.
            foreach (var o in tasLogic)
                tas.Add(o);

            foreach (var o in tasGUI)
                tas.Add(o);

            foreach (var o in tasEditor)
                tas.Add(o);

            // In the Home scene parsing is spread over frames; elsewhere it completes before Awake
            // returns.
            if (Application.loadedLevelName == "Home")
                StartCoroutine(ParseAsync());
            else
                Parse();
        }

        private void Start()
        {
            // Runs once per manager; the config list is read through ConfigMgr.
            if (effMgrDic == null)
            {
                effMgrDic = new Dictionary<string, Dictionary<string, int>>();
                var lst = ConfigMgr.getInstance().getList<SkillEffMgr_config>();

                foreach (SkillEffMgr_config tc in lst)
                {
                    // The first row for an effect creates its node table and later rows add nodes
                    // to it; for a repeated effect and node pair the first ShowLev is kept. Rows
                    // (A, n1, 2), (A, n1, 5), (A, n2, 3) give A -> {n1: 2, n2: 3}.
                    if (!effMgrDic.ContainsKey(tc.Effect))
                    {
                        var node = new Dictionary<string, int>();
                        node.Add(tc.Node, tc.ShowLev);
                        effMgrDic.Add(tc.Effect, node);
                    }
                    else
                    {
                        if (!effMgrDic[tc.Effect].ContainsKey(tc.Node))
                            effMgrDic[tc.Effect].Add(tc.Node, tc.ShowLev);
                    }//--End If
                }//--End Loop Foreach
            }//--End If
        }

        public List<Effect> GetEffectListByName(string eff_Name)
        {
            // eff_name is compared with case-sensitive equality, and each call returns a new list,
            // empty when nothing matches.
            var list = new List<Effect>();
            foreach (var pair in dicEff)
            {
                if (pair.Value.eff_name == eff_Name)
                    list.Add(pair.Value);
            }//--End Loop Foreach
            return list;
        }

        private void OnApplicationQuit()
        {
            // Stops creation and bulk removal while Unity shuts objects down.
            activated = false;
        }

        private void OnDestroy()
        {
            // This check keeps a duplicate destroyed in Awake from clearing the registered
            // instance.
            if (single == this)
                single = null;
        }

        private void Parse()
        {
            // Dictionary.Add throws if two assets share a name after lowercasing, which would stop
            // Awake midway.
            foreach (var t in tas)
            {
                if (t == null || t.text == null || t.text == string.Empty)
                    continue;

                dicTemplate.Add(t.name.ToLower(), new EffTemplate(t.name, t.text));
            }//--End Loop Foreach

            progress = 1;
        }

        private IEnumerator ParseAsync()
        {
            // Parsing waits until PageLoading.obj is gone and Info.dict_loading is true, checking
            // once per frame.
            while (PageLoading.obj)
                yield return 0;
            while (!Info.dict_loading) yield return 0;
            int sleep = 0;
            foreach (var t in tas)
            {
                // Like Parse, this path skips null or empty assets.
                if (t == null || t.text == null || t.text == string.Empty)
                    continue;

                dicTemplate.Add(t.name.ToLower(), new EffTemplate(t.name, t.text));
                // progress is the number of templates stored over all listed assets, so skipped
                // empty assets keep it below 1; with 10 assets, 3 parsed give 0.3.
                progress = (float)dicTemplate.Count / (float)tas.Count;
                sleep++;

                // Every fourth parsed template yields one frame, so 10 templates are parsed over
                // three frames: 4, 4, then 2.
                if (sleep == 4)
                {
                    sleep = 0;
                    yield return null;
                }//--End If
            }//--End Loop Foreach

            // Set explicitly because the ratio above may not reach 1.
            progress = 1;

            yield return null;

            // After one more frame the textures of one fixed template are pooled; PoolTextures
            // logs and returns false if that template was not parsed.
            PoolTextures("deathfire", false);
        }

        /// <summary>
        /// 获取name对应的特效模板
        /// </summary>
        /// <param name="name"></param>
        public string GetLogicXmlString(string name)
        {
            // Only tasLogic is searched, case-insensitively, and the first match wins; no match
            // gives an empty string rather than null.
            var nCount = tasLogic.Length;
            for (var i = 0; i < nCount; ++i)
            {
                if (tasLogic[i].name.ToLower() == name.ToLower())
                {
                    return tasLogic[i].text;
                }//--End If
            }//--End Loop if
            return string.Empty;
        }

        #endregion 内部接口 Unity
    }

    #region 效领域
    #region Shared

    /// <summary>
    /// Settings for one element of an effect template, read from its XmlElement attributes; an
    /// absent attribute leaves the field initializer below. Subclasses add their own attributes in
    /// _ReadFrom and choose their prefab in CreateChild.
    /// </summary>
    public class EffObj
    {
        /// <summary>
        /// Static for all instances; when true, each element read keeps its XmlElement in
        /// xmlEleOnEditor.
        /// </summary>
        public static bool IsEditorMode = false;

        public XmlElement xmlEleOnEditor;

        public float delayed_remove;
        public bool distortion;
        public bool from_gr;
        public bool global_size;
        public int queue;
        public bool random_tiling;
        public bool ref_unit;
        public bool set_pos_on_active;
        public bool special;
        public bool static_angle;
        public int tex_random;
        public float timeOffset;
        public bool y_use_unit_top;

        public EffTemplate owner;

        public bool trace_dir;

        public float duration;
        public bool duration_chaos;
        public float emitRange;
        public float fadeout;
        public float grow;
        public bool mirror;
        public ParticleRenderMode modeRender;
        public bool rndAngle;
        public float stretch;
        public bool use_mesh_pos;
        public float velocity_angle;

        public float sec_tile_change;
        public bool width_end_zero;
        public bool auto_euler;

        public bool active = true;
        public Vector2 align = Vector2.zero;
        public Vector3 euler = Vector3.zero;
        public string extern_eff = string.Empty;
        public string name = string.Empty;
        public string parent = string.Empty;
        public Vector3 pos = Vector3.zero;
        public string render = string.Empty;
        public Vector3 size = Vector3.one;
        public string tex_name = string.Empty;
        public Vector2 texOffset = Vector2.zero;
        public Vector2 texScale = Vector2.one;
        public Vector3 tiling = Vector3.zero;
        public string y_name = string.Empty;

        /// <summary>
        /// Default grey at half alpha; GetColor can replace the rgb part with a named color but
        /// keeps this alpha in every case.
        /// </summary>
        public Color col = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public string col_name = string.Empty;

        public bool castShadow = true;
        public string mesh = string.Empty;
        public bool recvShadow = true;

        public int amount = 1;
        public float damping = 1;
        public string end_parent = string.Empty;
        public bool free = true;
        public float life = 5f;
        public float speed = 4f;
        public int tile_cycle = 1;
        public int tile_x = 1;
        public int tile_y = 1;
        public Vector3 velocity = Vector3.zero;

        /// <summary>
        /// 结束角度
        /// </summary>
        public float angleEnd = 90f;

        /// <summary>
        /// 起始角度
        /// </summary>
        public float angleStart = -90f;

        public float inner = 0.5f;

        public float trace_sec = 1f;

        public float big_radian = 0.3f;
        public float small_radian = 1f;
        public float end_radius = 1f;
        public float width = 1f;
        public string tar_end = string.Empty;
        public string tar_end_extra = string.Empty;
        public string tar_start_extra = string.Empty;

        /// <summary>
        /// Subclass constructors use this one and then set owner and call _InheritFrom and
        /// _ReadFrom themselves, so the virtual _ReadFrom runs with the subclass override.
        /// </summary>
        public EffObj()
        {
        }

        public EffObj(EffTemplate ownerTo, XmlElement elt)
        {
            owner = ownerTo;

            // Inherited values are read first and the element's own attributes second, so any
            // attribute present on both ends with the element's value.
            _InheritFrom(elt);
            _ReadFrom(elt);
        }//--End Constructor

        public virtual bool CreateChild(Effect owner)
        {
            GameObject obj;
            // A non-empty extern name takes this branch: the extern prefab is cloned and given an
            // EffChild, plus a ParticleAdvance when the owning template ignores time scale.
            if (extern_eff.Length > 0)
            {
                var ext = EffManager.single.GetExtern(extern_eff);
                if (ext)
                {
                    obj = ContainerSys.ContainerMonitor.Instantiate(ext) as GameObject;

                    var eff = obj.AddComponent<EffChild>();
                    eff.Init(owner, this);

                    if (owner.template.ignoreTimeScale)
                        obj.AddComponent<ParticleAdvance>();
                }
                else
                    GameDebug.LogError("Can not found extern '" + extern_eff + "'");
                // The result is true whether or not the extern loaded; a missing one is only
                // logged, and no child object is made.
                return true;
            }//--End If

            // Without an extern the prefab at index 9 is cloned, and it must already carry an
            // EffChild.
            obj = UnityEngine.Object.Instantiate(EffManager.single.prefab[9]) as GameObject;
            obj.GetComponent<EffChild>().Init(owner, this);
            return true;
        }

        public Color GetColor(Effect eff)
        {
            // A named color from the template's dicColor replaces r, g and b while alpha still
            // comes from col: a name mapped to (1, 0.5, 0) with col.a 0.5 gives (1, 0.5, 0, 0.5).
            // An empty name, or one missing from the table, returns col.
            var name = col_name;
            if (name.Length > 0)
            {
                var val = default(Vector3);
                if (owner.dicColor.TryGetValue(name, out val))
                {
                    var color = new Color();
                    color.r = val.x;
                    color.g = val.y;
                    color.b = val.z;

                    color.a = col.a;

                    return color;
                }//--End If
            }//--End If

            return col;
        }

        public float GetFloat(string val_name, Transform transUnit)
        {
            // Empty names and names missing from the template's dicFloat both yield 0, so a stored
            // 0 cannot be told apart from a missing value.
            var name = val_name;
            if (name.Length == 0)
                return 0;

            var val = default(float);
            return owner.dicFloat.TryGetValue(name, out val) ? val : 0;
        }

        #region 继承相关

        protected void _InheritFrom(XmlElement elt)
        {
            // Only elements with an override attribute inherit; its value is lowercased and looked
            // up in the static EffTemplate.dicVirtual.
            if (!elt.HasAttribute("override"))
                return;

            var virt = default(XmlElement);
            // The base element is read with this object's _ReadFrom, so subclass attributes are
            // inherited too; an unknown base only logs, and reading continues with the element's
            // own attributes.
            if (EffTemplate.dicVirtual.TryGetValue(elt.GetAttribute("override").ToLower(), out virt))
                _ReadFrom(virt);
            else
                GameDebug.LogError("can not found virtual effect '" + elt.GetAttribute("override") + "'");
        }

        protected virtual void _ReadFrom(XmlElement elt)
        {
            if (IsEditorMode)
                xmlEleOnEditor = elt;

            // GetAttribute returns an empty string for a missing attribute, so name is always
            // overwritten, and an inherited name does not survive an element without one.
            name = elt.GetAttribute("name");
            // Static shared state: each element read replaces it, so after a template is parsed it
            // holds the last element's name.
            EffTemplate.default_ani_target = name;
            // bool.Parse accepts true or false in any case and throws FormatException otherwise.
            // The int parses here use the current culture, while the float parses use the
            // invariant culture, so decimals must use a dot.
            if (elt.HasAttribute("active"))
                active = bool.Parse(elt.GetAttribute("active"));

            if (elt.HasAttribute("special"))
                special = bool.Parse(elt.GetAttribute("special"));

            if (elt.HasAttribute("from_gr")) from_gr = bool.Parse(elt.GetAttribute("from_gr"));
            if (elt.HasAttribute("static_angle")) static_angle = bool.Parse(elt.GetAttribute("static_angle"));
            if (elt.HasAttribute("distortion")) distortion = bool.Parse(elt.GetAttribute("distortion"));

            if (elt.HasAttribute("render"))
                render = elt.GetAttribute("render");

            if (elt.HasAttribute("queue"))
                queue = int.Parse(elt.GetAttribute("queue"));

            if (elt.HasAttribute("extern"))
                extern_eff = elt.GetAttribute("extern");

            if (elt.HasAttribute("tex"))
                tex_name = elt.GetAttribute("tex");

            if (elt.HasAttribute("tex_random"))
                tex_random = int.Parse(elt.GetAttribute("tex_random"));

            if (elt.HasAttribute("tiling"))
            {
                // All three tiling components must be non-zero. Tiling (2, 4, 1) gives texScale
                // (0.5, 0.25) and texOffset (0, 0.75), the top-left cell under Unity's bottom-left
                // UV origin.
                tiling = Any.ReadStrVec3(elt.GetAttribute("tiling"));

                // A zero component only logs; texScale and texOffset keep their earlier values.
                if (tiling.x == 0
                    || tiling.y == 0
                    || tiling.z == 0)
                    GameDebug.LogError("Tiling element can not be zero");
                else
                {
                    texScale.x = 1 / tiling.x;
                    texScale.y = 1 / tiling.y;

                    texOffset.x = 0;
                    texOffset.y = 1 - texScale.y;
                }//--End If

                // The presence of the attribute alone turns random_tiling on; its value is not
                // read.
                if (elt.HasAttribute("random_tiling"))
                    random_tiling = true;
            }
            else//如果不使用 tiling 則允許手動調整參數
            {
                // tex_scale and tex_offset are read only when tiling is absent; with tiling
                // present they are ignored.
                if (elt.HasAttribute("tex_scale"))
                    texScale = Any.ReadStrVec2(elt.GetAttribute("tex_scale"));

                if (elt.HasAttribute("tex_offset"))
                    texOffset = Any.ReadStrVec2(elt.GetAttribute("tex_offset"));
            }//--End If

            if (elt.HasAttribute("time_offset"))
                timeOffset = float.Parse(elt.GetAttribute("time_offset"), CultureInfo.InvariantCulture);

            if (elt.HasAttribute("parent"))
                parent = elt.GetAttribute("parent");

            if (elt.HasAttribute("delayed_remove"))
                delayed_remove = float.Parse(elt.GetAttribute("delayed_remove"), CultureInfo.InvariantCulture);

            //--Pos setting
            if (elt.HasAttribute("x"))
                pos.x = float.Parse(elt.GetAttribute("x"), CultureInfo.InvariantCulture);

            if (elt.HasAttribute("y"))
            {
                // unit_top sets a flag and leaves pos.y as it is. A value containing float_ stores
                // the text after its first six characters as y_name, so float_height gives height.
                // Anything else is parsed as a number.
                if (elt.GetAttribute("y") == "unit_top")
                {
                    y_use_unit_top = true;
                }
                else
                {
                    if (elt.GetAttribute("y").Contains("float_"))
                        y_name = elt.GetAttribute("y").Substring(6);
                    else
                        pos.y = float.Parse(elt.GetAttribute("y"), CultureInfo.InvariantCulture);
                }//--End if
            }//--End If
            if (elt.HasAttribute("z"))
                pos.z = float.Parse(elt.GetAttribute("z"), CultureInfo.InvariantCulture);

            //--Size Setting
            if (elt.HasAttribute("global_size"))
                global_size = true;

            // A single size sets all three axes and takes the place of size_x, size_y and size_z;
            // global_size, like random_tiling, is turned on by presence alone.
            if (elt.HasAttribute("size"))
            {
                size.x = float.Parse(elt.GetAttribute("size"), CultureInfo.InvariantCulture);
                size.y = size.x;
                size.z = size.y;
            }
            else
            {
                if (elt.HasAttribute("size_x"))
                    size.x = float.Parse(elt.GetAttribute("size_x"), CultureInfo.InvariantCulture);

                if (elt.HasAttribute("size_y"))
                    size.y = float.Parse(elt.GetAttribute("size_y"), CultureInfo.InvariantCulture);

                if (elt.HasAttribute("size_z"))
                    size.z = float.Parse(elt.GetAttribute("size_z"), CultureInfo.InvariantCulture);
            }

            //--Rotate Setting
            if (elt.HasAttribute("rot_angle"))
            {
                // rot_angle takes priority over euler. Axis components default to 0 and are
                // normalised before use: angle 90 about axis (0, 2, 0) uses (0, 1, 0) and yields
                // euler (0, 90, 0).
                var angle = float.Parse(elt.GetAttribute("rot_angle"), CultureInfo.InvariantCulture);

                var axis = Vector3.zero;
                if (elt.HasAttribute("rot_axis_x")) axis.x = float.Parse(elt.GetAttribute("rot_axis_x"), CultureInfo.InvariantCulture);
                if (elt.HasAttribute("rot_axis_y")) axis.y = float.Parse(elt.GetAttribute("rot_axis_y"), CultureInfo.InvariantCulture);
                if (elt.HasAttribute("rot_axis_z")) axis.z = float.Parse(elt.GetAttribute("rot_axis_z"), CultureInfo.InvariantCulture);

                axis.Normalize();
                euler = Quaternion.AngleAxis(angle, axis).eulerAngles;
            }
            else if (elt.HasAttribute("euler"))
                euler = Any.ReadStrVec3(elt.GetAttribute("euler"));

            //--Color Setting
            if (elt.HasAttribute("col_name"))
            {
                // col_name wins over a single color, which wins over the per-channel values;
                // col_name is lowercased here, so GetColor looks it up in lowercase.
                col_name = elt.GetAttribute("col_name").ToLower();
            }
            else if (elt.HasAttribute("color"))
            {
                // One color value sets r, g and b alike: color 0.8 gives (0.8, 0.8, 0.8) with
                // alpha untouched.
                col.r = float.Parse(elt.GetAttribute("color"), CultureInfo.InvariantCulture);
                col.g = col.r;
                col.b = col.r;
            }
            else
            {
                if (elt.HasAttribute("color_r"))
                    col.r = float.Parse(elt.GetAttribute("color_r"), CultureInfo.InvariantCulture);

                if (elt.HasAttribute("color_g"))
                    col.g = float.Parse(elt.GetAttribute("color_g"), CultureInfo.InvariantCulture);

                if (elt.HasAttribute("color_b"))
                    col.b = float.Parse(elt.GetAttribute("color_b"), CultureInfo.InvariantCulture);
            }

            // color_a applies in every branch above, including with col_name, since GetColor keeps
            // col.a.
            if (elt.HasAttribute("color_a")) col.a = float.Parse(elt.GetAttribute("color_a"), CultureInfo.InvariantCulture);

            //--Flags
            if (parent.StartsWith("UnitRef")) ref_unit = true;
            // Both flags follow the final parent value. set_pos_on_active is true only for an
            // inactive element whose parent begins with UnitRef, while ref_unit is only switched
            // on here, never back off.
            set_pos_on_active = !active && parent.StartsWith("UnitRef");

            //--Time Offset
            if (name.Length > 0 && timeOffset > 0)
            {
                // Offsets go into the static EffTemplate.dicTimeOffset keyed by lowercase element
                // name; the first registration of a name is kept across all templates, and later
                // ones are ignored.
                var sName = name.ToLower();
                if (!EffTemplate.dicTimeOffset.ContainsKey(sName))
                    EffTemplate.dicTimeOffset.Add(sName, timeOffset);
            }//--End If
        }//--End ReadFrom

        #endregion 继承相关
    }//--End class

    #endregion Shared

    #region Plane

    /// <summary>
    /// EffPlane : 面片特效设计点
    /// </summary>
    public class EffPlane : EffObj
    {
        /// <summary>
        /// Sets owner and runs the inherit-then-read sequence itself, since the base two-argument
        /// constructor is not used.
        /// </summary>
        public EffPlane(EffTemplate ownerTo, XmlElement elt)
        {
            owner = ownerTo; // 指向模板

            _InheritFrom(elt);
            _ReadFrom(elt);
        }

        public override bool CreateChild(Effect owner)
        {
            // Index 0 of the prefab array must carry a ChildPlane.
            var obj = UnityEngine.Object.Instantiate(EffManager.single.prefab[0]) as GameObject; // 生成子特效实体
            obj.GetComponent<ChildPlane>().Init(owner, this);
            return true;
        }//--End CreateChild

        #region Read

        protected override void _ReadFrom(XmlElement elt)
        {
            base._ReadFrom(elt); // 继承读取一般的属性

            // Alignment values are halved when stored: align_x 1 is stored as 0.5, and align_x -1
            // as -0.5.
            if (elt.HasAttribute("align_x"))
            {
                align.x = float.Parse(elt.GetAttribute("align_x"), CultureInfo.InvariantCulture);
                align.x = align.x / 2;
            }//--End If

            if (elt.HasAttribute("align_y"))
            {
                align.y = float.Parse(elt.GetAttribute("align_y"), CultureInfo.InvariantCulture);
                align.y = align.y / 2;
            }//--End If
        }//--End ReadFrom

        #endregion Read
    }//--End class

    #endregion Read

    #region Mesh

    /// <summary>
    /// Mesh element; adds the mesh name and shadow flags to the shared settings.
    /// </summary>
    public class EffMesh : EffObj
    {
        public EffMesh(EffTemplate ownerTo, XmlElement elt)
        {
            owner = ownerTo;

            _InheritFrom(elt);
            _ReadFrom(elt);
        }//--End Constructor

        public override bool CreateChild(Effect owner)
        {
            // Index 5 of the prefab array must carry a ChildMesh.
            var obj = UnityEngine.Object.Instantiate(EffManager.single.prefab[5]) as GameObject;
            obj.GetComponent<ChildMesh>().Init(owner, this);
            return true;
        }

        #region Read

        protected override void _ReadFrom(XmlElement elt)
        {
            base._ReadFrom(elt);

            // The mesh name is kept as written and is not lowercased here, while the manager's
            // mesh table has lowercase keys.
            if (elt.HasAttribute("mesh"))
                mesh = elt.GetAttribute("mesh");

            if (elt.HasAttribute("recv_shadow"))
                recvShadow = bool.Parse(elt.GetAttribute("recv_shadow"));

            // Both shadow flags default to true when their attributes are absent.
            if (elt.HasAttribute("cast_shadow"))
                castShadow = bool.Parse(elt.GetAttribute("cast_shadow"));
        }

        #endregion Read
    }//--End class

    #endregion Mesh

    #region Bill

    /// <summary>
    /// Billboard element; reads trace_dir and the same halved alignment as EffPlane.
    /// </summary>
    public class EffBill : EffObj
    {
        public EffBill(EffTemplate ownerTo, XmlElement elt)
        {
            owner = ownerTo;

            _InheritFrom(elt);
            _ReadFrom(elt);
        }//--End Constructor

        public override bool CreateChild(Effect owner)
        {
            // Index 1 of the prefab array must carry a ChildBillboard.
            var obj = UnityEngine.Object.Instantiate(EffManager.single.prefab[1]) as GameObject;
            obj.GetComponent<ChildBillboard>().Init(owner, this);
            return true;
        }

        #region Read

        protected override void _ReadFrom(XmlElement elt)
        {
            base._ReadFrom(elt);

            if (elt.HasAttribute("trace_dir"))
                trace_dir = bool.Parse(elt.GetAttribute("trace_dir"));

            // align_y 0.5 is stored as 0.25.
            if (elt.HasAttribute("align_x"))
            {
                align.x = float.Parse(elt.GetAttribute("align_x"), CultureInfo.InvariantCulture);
                align.x = align.x / 2;
            }//--End If

            if (elt.HasAttribute("align_y"))
            {
                align.y = float.Parse(elt.GetAttribute("align_y"), CultureInfo.InvariantCulture);
                align.y = align.y / 2;
            }//--End If
        }//--End ReadFrom

        #endregion Read
    }//--End class

    #endregion Bill

    #region Particle

    /// <summary>
    /// Particle element, with emission, motion, tiling and render-mode settings added to the shared
    /// ones.
    /// </summary>
    public class EffParticle : EffObj
    {
        public EffParticle(EffTemplate ownerTo, XmlElement elt)
        {
            owner = ownerTo;

            _InheritFrom(elt);
            _ReadFrom(elt);
        }//--End Constructor

        public override bool CreateChild(Effect owner)
        {
            // Index 2 of the prefab array must carry a ChildParticle.
            var obj = UnityEngine.Object.Instantiate(EffManager.single.prefab[2]) as GameObject;
            obj.GetComponent<ChildParticle>().Init(owner, this);
            return true;
        }

        #region Read

        protected override void _ReadFrom(XmlElement elt)
        {
            base._ReadFrom(elt);

            // amount defaults to 1 when the attribute is absent.
            if (elt.HasAttribute("amount"))
                amount = int.Parse(elt.GetAttribute("amount"));

            if (elt.HasAttribute("duration"))
                duration = float.Parse(elt.GetAttribute("duration"), CultureInfo.InvariantCulture);

            if (elt.HasAttribute("duration_chaos"))
                duration_chaos = bool.Parse(elt.GetAttribute("duration_chaos"));

            if (elt.HasAttribute("grow"))
                grow = float.Parse(elt.GetAttribute("grow"), CultureInfo.InvariantCulture);

            if (elt.HasAttribute("speed"))
                speed = float.Parse(elt.GetAttribute("speed"), CultureInfo.InvariantCulture);

            if (elt.HasAttribute("damping"))
                damping = float.Parse(elt.GetAttribute("damping"), CultureInfo.InvariantCulture);

            if (elt.HasAttribute("life"))
                life = float.Parse(elt.GetAttribute("life"), CultureInfo.InvariantCulture);

            // The range attribute is stored in emitRange.
            if (elt.HasAttribute("range"))
                emitRange = float.Parse(elt.GetAttribute("range"), CultureInfo.InvariantCulture);

            if (elt.HasAttribute("fadeout"))
                fadeout = float.Parse(elt.GetAttribute("fadeout"), CultureInfo.InvariantCulture);

            if (elt.HasAttribute("stretch"))
                stretch = float.Parse(elt.GetAttribute("stretch"), CultureInfo.InvariantCulture);

            //--Velocity
            if (elt.HasAttribute("velocity_x"))
                velocity.x = float.Parse(elt.GetAttribute("velocity_x"), CultureInfo.InvariantCulture);

            if (elt.HasAttribute("velocity_y"))
                velocity.y = float.Parse(elt.GetAttribute("velocity_y"), CultureInfo.InvariantCulture);

            if (elt.HasAttribute("velocity_z"))
                velocity.z = float.Parse(elt.GetAttribute("velocity_z"), CultureInfo.InvariantCulture);

            if (elt.HasAttribute("velocity_angle"))
                velocity_angle = float.Parse(elt.GetAttribute("velocity_angle"), CultureInfo.InvariantCulture);

            if (elt.HasAttribute("end_parent"))
                end_parent = elt.GetAttribute("end_parent");

            if (elt.HasAttribute("free"))
                free = bool.Parse(elt.GetAttribute("free"));

            // Tile counts default to 1, giving one cell per axis when absent.
            if (elt.HasAttribute("tile_x"))
                tile_x = int.Parse(elt.GetAttribute("tile_x"));

            if (elt.HasAttribute("tile_y"))
                tile_y = int.Parse(elt.GetAttribute("tile_y"));

            if (elt.HasAttribute("tile_cycle"))
                tile_cycle = int.Parse(elt.GetAttribute("tile_cycle"));

            if (elt.HasAttribute("rndAngle"))
                rndAngle = bool.Parse(elt.GetAttribute("rndAngle"));

            if (elt.HasAttribute("use_mesh_pos"))
                use_mesh_pos = bool.Parse(elt.GetAttribute("use_mesh_pos"));

            //--Mirror
            if (elt.HasAttribute("mirror"))
                mirror = bool.Parse(elt.GetAttribute("mirror"));

            // Only horizon and vertical are recognised; any other render_mode leaves modeRender
            // unchanged, which is the enum's default value unless an inherited element set it.
            if (elt.HasAttribute("render_mode"))
            {
                if (elt.GetAttribute("render_mode") == "horizon")
                    modeRender = ParticleRenderMode.HorizontalBillboard;
                else if (elt.GetAttribute("render_mode") == "vertical")
                    modeRender = ParticleRenderMode.VerticalBillboard;
            }//--End If

            // A positive stretch, whether read here or inherited, forces Stretch mode after
            // render_mode is handled: stretch 2 with render_mode horizon ends as Stretch.
            if (stretch > 0)
                modeRender = ParticleRenderMode.Stretch;
        }//--End ReadFrom

        #endregion Read
    }//--End class

    #endregion Particle

    #region Slash

    /// <summary>
    /// Slash element; adds arc angles and an inner size to the shared settings.
    /// </summary>
    public class EffSlash : EffObj
    {
        public EffSlash(EffTemplate ownerTo, XmlElement elt)
        {
            owner = ownerTo; // 指向模板

            _InheritFrom(elt); // 将被覆写的覆盖
            _ReadFrom(elt); // 解析用XML 内的 xmlElement
        }

        public override bool CreateChild(Effect owner)
        {
            // Index 3 of the prefab array must carry a ChildSlash.
            var obj = UnityEngine.Object.Instantiate(EffManager.single.prefab[3]) as GameObject; // 生成子对象实体
            obj.GetComponent<ChildSlash>().Init(owner, this);
            return true;
        }

        #region Read

        protected override void _ReadFrom(XmlElement elt) // 解析用XML
        {
            base._ReadFrom(elt); // 解析父類

            // Angles are written in degrees and stored in radians: angleStart 45 becomes about
            // 0.785. Without the attribute the field keeps its initializer unchanged.
            if (elt.HasAttribute("angleStart"))
            {
                angleStart = float.Parse(elt.GetAttribute("angleStart"), CultureInfo.InvariantCulture);
                angleStart = angleStart / 180f * Mathf.PI;
            }//--End If

            if (elt.HasAttribute("angleEnd"))
            {
                angleEnd = float.Parse(elt.GetAttribute("angleEnd"), CultureInfo.InvariantCulture);
                angleEnd = angleEnd / 180f * Mathf.PI;
            }//--End If

            if (elt.HasAttribute("inner"))
                inner = float.Parse(elt.GetAttribute("inner"), CultureInfo.InvariantCulture);

            // An inner value of 0 or below is replaced by 0.1, so inner -2 ends as 0.1; positive
            // values are kept.
            if (inner <= 0) inner = 0.1f;
        }

        #endregion Read
    }//--End class

    #endregion Slash

    #region Trail
    #region Base

    /// <summary>
    /// Trail element; adds only trace_sec, which defaults to 1, to the shared settings.
    /// </summary>
    public class EffTrail : EffObj
    {
        public EffTrail(EffTemplate ownerTo, XmlElement elt)
        {
            owner = ownerTo;

            _InheritFrom(elt);
            _ReadFrom(elt);
        }

        public override bool CreateChild(Effect owner)
        {
            // Index 4 of the prefab array must carry a ChildTrailer.
            var obj = UnityEngine.Object.Instantiate(EffManager.single.prefab[4]) as GameObject;
            obj.GetComponent<ChildTrailer>().Init(owner, this);
            return true;
        }

        #region Read

        protected override void _ReadFrom(XmlElement elt)
        {
            base._ReadFrom(elt);

            if (elt.HasAttribute("trace_sec"))
                trace_sec = float.Parse(elt.GetAttribute("trace_sec"), CultureInfo.InvariantCulture);
        }

        #endregion Read
    }//--End Class
        #endregion Base
    #endregion Trail
    #endregion 效领域
}
