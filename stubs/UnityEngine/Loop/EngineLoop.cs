// Stand-in for the Unity engine: EngineLoop is THE HOST'S HANDLE on the stand-in (not a Unity type).
// A host program:
//   EngineLoop.RootFolder = "<run folder>";       // Application paths, PlayerPrefs file, Resources/bundles live here
//   EngineLoop.SceneLoaded = name => { ... };      // creates the root objects of each scene the code loads
//   new GameObject("Start").AddComponent<X>();     // the start objects
//   EngineLoop.Run(100);  /  EngineLoop.Frame();
//   EngineLoop.Click(go); EngineLoop.Type(go, "text");   // UGUI input (keys: Input.Host*)
//   EngineLoop.ClickGUI("Connect"); EngineLoop.TypeGUI(0, "127.0.0.1"); EngineLoop.GUIControls  // IMGUI
//   EngineLoop.ActiveObjects(); EngineLoop.PathOf(go);   // what is on screen
//   EngineLoop.AndroidCall = (javaClass, method, args) => answer;   // plays the Android/Java side
//   EngineLoop.Quit();                                  // the application's end: OnApplicationQuit, all destroyed
// One frame: scene loads, Start, Update, Invoke, coroutines, delayed Destroy, LateUpdate, OnGUI,
// WaitForEndOfFrame coroutines, then the Destroy calls of the frame (and delayed ones now due) take effect.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static string s_Root;

        // The run folder: Data/ (dataPath; Data/Resources, Data/StreamingAssets), Persistent/, Cache/, PlayerPrefs.txt.
        public static string RootFolder
        {
            get => s_Root ?? (s_Root = Path.Combine(Directory.GetCurrentDirectory(), "UnityRun"));
            set { PlayerPrefs.SaveIfDirty(); s_Root = Path.GetFullPath(value); PlayerPrefs.Reload(); }
        }

        // Called with the scene's name when SceneManager/Application loads a scene (after the old objects are gone).
        public static Action<string> SceneLoaded;

        // Scene names in build order (Application.levelCount, loads by index). Empty: any name loads.
        public static readonly List<string> Scenes = new List<string>();

        // Frame() waits until this much real time has passed since the last frame, then advances the clock
        // by the real time that passed (at most MaxFrameSeconds), as the engine does at a fixed frame rate.
        public static float FrameSeconds = 1f / 30f;
        public static float MaxFrameSeconds = 1f / 3f;

        // Android's Java side: every AndroidJavaObject/AndroidJavaClass Call and CallStatic comes here with
        // the Java class name, the method and the arguments; the answer is the call's result (null: none).
        // Unset: the call is logged and answers nothing.
        public static Func<string, string, object[], object> AndroidCall;

        // Set by Application.Quit().
        public static bool QuitRequested { get; internal set; }

        internal static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();
        static double s_LastFrame = -1;

        public static void Frame()
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            if (s_LastFrame >= 0)
            {
                double wait = s_LastFrame + FrameSeconds - now;
                if (wait > 0) { System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait)); now = s_Clock.Elapsed.TotalSeconds; }
            }
            float dt = s_LastFrame < 0 ? FrameSeconds : (float)Math.Min(now - s_LastFrame, MaxFrameSeconds);
            s_LastFrame = now;
            Step(dt);
        }

        // One frame that advances the clock by exactly this many seconds, without waiting (for tests).
        public static void Frame(float seconds)
        {
            s_LastFrame = s_Clock.Elapsed.TotalSeconds;
            Step(seconds);
        }

        static void Step(float seconds)
        {
            Time.Advance(seconds);
            SceneSystem.ProcessLoads();
            Engine.RunStarts();
            Engine.Broadcast("Update");
            Invokes.Run();
            Coroutines.StepAll(false);
            Engine.RunStarts();
            Engine.Broadcast("LateUpdate");
            GUI.BeginFrame();
            Engine.Broadcast("OnGUI");
            GUI.EndFrame();
            Coroutines.StepAll(true);
            Engine.ProcessDestroys();
            SceneSystem.EndFrame();
            Input.EndFrame();
            PlayerPrefs.SaveIfDirty();
        }

        // The application's end as the engine plays it: OnApplicationQuit to every active behaviour, then
        // every object destroyed (OnDisable, OnDestroy).
        public static void Quit()
        {
            QuitRequested = true;
            Engine.Broadcast("OnApplicationQuit");
            foreach (GameObject go in Engine.AllObjects())
                if (go.m_Transform.m_Parent == null) Engine.DestroyNow(go);
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        // ---- UGUI input from the host ----

        // A click (pointer down, up, click) on the object: reaches the first handler up its hierarchy,
        // as the event system does (Button.onClick, Toggle, EventTrigger, IPointer*Handler components).
        public static bool Click(GameObject go) => EventSystems.ExecuteEvents.HostClick(go);

        // Click on the object at this path from a root object ("Canvas/Page/Button").
        public static bool Click(string path)
        {
            GameObject go = FindPath(path);
            return go != null && Click(go);
        }

        // Typing into an InputField: sets the text, fires onValueChanged and onEndEdit.
        public static void Type(GameObject go, string text)
        {
            var field = go.GetComponent<UI.InputField>();
            if (field == null) throw new ArgumentException(go.name + " has no InputField");
            field.HostType(text);
        }

        // ---- IMGUI input from the host (OnGUI controls) ----

        // the next GUI/GUILayout Button or Toggle with this label reports a click
        public static void ClickGUI(string label) => GUI.s_PendingClicks.Add(label);

        // the n-th TextField of the next OnGUI pass (from 0, in drawing order) returns this text
        public static void TypeGUI(int index, string text) => GUI.s_PendingText[index] = text;

        // the controls of the last OnGUI pass: "Button:label", "Toggle:label=True", "TextField#n:text", "Label:text"
        public static IReadOnlyList<string> GUIControls => GUI.s_LastControls;

        // ---- what is there ----

        public static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (GameObject go in Engine.AllObjects())
                if (go.activeInHierarchy) yield return go;
        }

        public static GameObject FindPath(string path)
        {
            string p = path.TrimStart('/');
            int slash = p.IndexOf('/');
            string first = slash < 0 ? p : p.Substring(0, slash);
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.m_Transform.m_Parent != null || go.name != first) continue;
                if (slash < 0) return go;
                Transform t = go.m_Transform.Find(p.Substring(slash + 1));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static string PathOf(GameObject go)
        {
            var sb = new StringBuilder(go.name);
            for (Transform t = go.m_Transform.m_Parent; t != null; t = t.m_Parent) sb.Insert(0, t.gameObject.name + "/");
            return sb.ToString();
        }
    }
}
