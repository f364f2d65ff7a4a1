// The root objects of each scene the code loads, made in code (no scene files): a scene's objects
// are made inactive, given the values the scene holds for them, then activated, so Awake sees them
// as it does when Unity loads a scene. Serialized arrays, lists and strings start empty, never null,
// as Unity's serializer leaves them.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using ContainerSys;

namespace Host
{
    public static partial class Scenes
    {
        // one line a scene
        public static void Create(string scene)
        {
            switch (scene)
            {
                case "Introduce": Root<Introduce>("Introduce"); break;
                case "Launcher": Launcher(); break;
                case "Home": Root<SceneInitUI>("SceneInitUI", s => s.EScene = SceneInitUI.EnumSceneName.Home); break;
                case "PackCoroutine": Root<CoroutineMgr>("CoroutineMgr"); break;
                case "FieldForestRaid3": Field(); break;
                case "BridgeScene": BridgeScene(); break;
                case "CreateAccount": CreateAccount(); break;
                case "BattleScene": BattleScene(); break;
                case "BattleTeam": BattleTeam(); break;
                case "FieldTutorial": FieldTutorial(); break;
                case "FieldGuildDun": FieldGuildDun(); break;
                case "FieldArena": FieldArena(); break;
                case "bg_forest": DunField(); break;
                case "bg_bridge": DunField(); break;
                case "bg_gate": DunField(); break;
                case "DungeonGate": DungeonGate(); break;
                case "FieldTower": FieldTower(); break;
                case "BundlePackLoader": BundlePackLoader(); break;
                case "ContentsGate_Night02_D1": ContentsGate(SceneInitUI.EnumSceneName.ContentsGate_Night02_D1); break;
                case "ContentsGate_Night02_N1": ContentsGate(SceneInitUI.EnumSceneName.ContentsGate_Night02_N1); break;
                case "XueMeng_01": XueMeng(); break;
                case "JDRPagePlay": PagePlay(); break;
                case "FieldCamera":
                case "FieldCameraRaid": Root<FieldCamera>("Main Camera", c => { c.tag = "MainCamera"; c.gameObject.AddComponent<Camera>(); c.gameObject.AddComponent<Saturation>(); }); break;
                default: Debug.LogWarning("host: scene " + scene + " has no root objects here"); break;
            }
        }

        /// <summary>The first scene: the health notice, which fades in and out, then loads "Introduce".</summary>
        public static void HealthyPrompt()
        {
            Root<HealthyPrompt>("HealthyPrompt", h =>
            {
                h.gameObject.AddComponent<Canvas>();
                h.objBoard = Child(h.gameObject, "Board");
                h.imgHealthyPrompt = Child(h.objBoard, "Notice").AddComponent<Image>();
            });
        }

        /// <summary>
        /// The launcher scene: the app, bundle, update and container singletons, the coroutine
        /// host pages wait on, the launcher strings, and BundleHelper with its progress and message objects.
        /// </summary>
        static void Launcher()
        {
            Singletons(true);
            Root<CoroutineMgr>("CoroutineMgr");
            Root<BundleHelperStr>("BundleHelperStr", s => s.taList = new[] { Resources.Load<TextAsset>("Text/LauncherStrings") });
            Root<BundleHelper>("Launcher", h =>
            {
                GameObject root = h.gameObject;
                root.AddComponent<Canvas>();
                h.objMsg = Child(root, "Msg", false);
                h.textMsg = Child(h.objMsg, "Text").AddComponent<Text>();
                h.objProgress = Child(root, "Progress", false);
                h.rtProgress = (RectTransform)Child(h.objProgress, "Bar").AddComponent<Image>().transform;
                GameObject progressText = Child(h.objProgress, "Text");
                progressText.AddComponent<Text>();
                h.textProgress = progressText.AddComponent<TextFit>();
                h.textCopyRight = Child(root, "CopyRight", false).AddComponent<Text>();
                h.imgFadeOut = Child(root, "FadeOut").AddComponent<Image>();
                h.imgFadeOut.color = new Color(0, 0, 0, 0);
                h.imgFadeOut.enabled = false;
                h.cgIntroduceCompany = Child(root, "IntroduceCompany").AddComponent<CanvasGroup>();
                h.cgIntroduce = Child(root, "Introduce").AddComponent<CanvasGroup>();
                h.activeAfterIntro = new[] { h.textCopyRight.gameObject };
            });
        }

        /// <summary>
        /// The objects both start scenes hold: JDRAppliaction, Bundle, ResUpdateManager and the
        /// containers. update: the resource update step runs (bundles come from the patch server).
        /// </summary>
        public static void Singletons(bool update)
        {
            Root<JDRAppliaction>("JDRAppliaction");
            Root<Bundle>("Bundle", b => b.IsUseBundle = true);
            Root<ResUpdateManager>("ResUpdateManager", r => r.AllowCheckUpdate = update);
            Root<UIContainer>("UIContainer");
            Root<SceneContainer>("SceneContainer");
            Root<MusicContainer>("MusicContainer", m => m.gameObject.AddComponent<AudioSource>());
            Root<SoundContainer>("SoundContainer");
            Root<TexContainer>("TexContainer");
            Root<AniContainer>("AniContainer");
            Root<EventContainer>("EventContainer", e => { e.evtHero = new[] { Resources.Load<TextAsset>("Unit/Event/hero_atk"), Resources.Load<TextAsset>("Unit/Event/hero_atk0"), Resources.Load<TextAsset>("Unit/Event/common_tagin") }; e.gameObject.AddComponent<ActionInfo>().unit_xml = Resources.Load<TextAsset>("Unit/ActionInfo"); });
            Root<UnitContainer>("UnitContainer");
        }

        /// <summary>The test panel (StarterGame) with the app and bundle objects it expects, and no start chain.</summary>
        public static void TestPanel()
        {
            Run.ShipBundles();
            Singletons(false);
            Root<CoroutineMgr>("CoroutineMgr");
            Root<StarterGame>("StarterGame");
        }

        /// <summary>
        /// A level: its light, 16 m of flat field whose road (the walkable edge) is a clockwise
        /// square with a point a metre from (1,1) to (15,15), its detail groups, and a hero and an
        /// enemy start point.
        /// </summary>
        public static FieldGrid Field()
        {
            Root<FieldLight>("Light", l => l.gameObject.AddComponent<Light>());
            FieldGrid grid = Root<FieldGrid>("Field", g =>
            {
                g.sizeX = g.sizeY = 32;
                g.vertices = new Vector3[32 * 32];
                var road = new System.Collections.Generic.List<Vector2>();
                for (int i = 1; i < 15; i++) road.Add(new Vector2(1, i));
                for (int i = 1; i < 15; i++) road.Add(new Vector2(i, 15));
                for (int i = 15; i > 1; i--) road.Add(new Vector2(15, i));
                for (int i = 15; i > 1; i--) road.Add(new Vector2(i, 1));
                g.roads = road.ToArray();
                new GameObject("ObjLow").transform.SetParent(g.transform, false);
                new GameObject("ObjHigh").transform.SetParent(g.transform, false);
            });
            Root<FieldEvent>("StartHero", e => { e.event_category = FieldEvent.Category.StartHero; e.transform.position = new Vector3(4, 0, 8); });
            Root<FieldEvent>("StartEnemy", e => { e.event_category = FieldEvent.Category.StartEnemy; e.transform.position = new Vector3(10, 0, 8); });
            return grid;
        }

        public static T Root<T>(string name, Action<T> set = null) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            T c = go.AddComponent<T>();
            Serialized(c);
            set?.Invoke(c);
            go.SetActive(true);
            return c;
        }

        static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        // null serialized arrays, lists and strings become empty, as after Unity's deserialization
        static void Serialized(object c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    if (f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft == typeof(string)) f.SetValue(c, string.Empty);
                }
        }
    }
}
