// Stand-in for the Unity engine: SceneManager, LoadSceneMode, AsyncOperation and the scene loads of
// Application. Scenes are not files: a load destroys every root object that is not DontDestroyOnLoad
// (single mode) and calls EngineLoop.SceneLoaded(name) so the host creates the scene's root objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Scene requests queue in SceneSystem, and ProcessLoads runs, in order, those made before the
    /// current frame, then finishes each operation; a load whose allowSceneActivation is false
    /// holds back every load behind it.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        internal float m_Progress;

        public virtual bool isDone => m_Done;
        public virtual float progress => m_Done ? 1f : m_Progress;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        public event Action<AsyncOperation> completed;

        internal void Finish()
        {
            if (m_Done) return;
            m_Done = true;
            m_Progress = 1f;
            completed?.Invoke(this);
        }
    }

    internal static class SceneSystem
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";

        sealed class Load
        {
            public string name;
            public bool additive;
            public AsyncOperation op;
            public int requestedFrame;
        }

        static readonly List<Load> s_Loads = new List<Load>();
        static string s_Loading;

        internal static string ActiveScene = "";

        // objects made while a scene's hook runs belong to that scene
        internal static string CurrentSceneForNewObjects => s_Loading ?? ActiveScene;

        internal static string NameOf(int index)
        {
            if (index >= 0 && index < EngineLoop.Scenes.Count) return EngineLoop.Scenes[index];
            Debug.LogError("Scene with build index " + index + " couldn't be loaded");
            return null;
        }

        /// <summary>
        /// An empty scene list lets any name load, while Unity checks the build's scenes.
        /// </summary>
        internal static bool CanLoad(string name) => EngineLoop.Scenes.Count == 0 || EngineLoop.Scenes.Contains(name);

        // loads take effect at the start of the next frame
        internal static AsyncOperation Request(string name, bool additive)
        {
            var op = new AsyncOperation();
            if (name == null) { op.Finish(); return op; }
            // Progress jumps to 0.9 at once instead of rising while the scene loads, as it does in
            // Unity.
            op.m_Progress = 0.9f;
            s_Loads.Add(new Load { name = name, additive = additive, op = op, requestedFrame = Time.frameCount });
            return op;
        }

        internal static void ProcessLoads()
        {
            while (s_Loads.Count > 0)
            {
                Load l = s_Loads[0];
                if (l.requestedFrame >= Time.frameCount || !l.op.allowSceneActivation) return;
                s_Loads.RemoveAt(0);
                Perform(l.name, l.additive);
                l.op.Finish();
            }
        }

        static void Perform(string name, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject go in Engine.AllObjects())
                    if (go.m_Transform.m_Parent == null && go.m_Scene != DontDestroyScene) Engine.DestroyNow(go);
                ActiveScene = name;
                Time.LevelLoadTime = Time.time;
            }
            s_Loading = name;
            try { EngineLoop.SceneLoaded?.Invoke(name); }
            catch (Exception e) { Debug.LogException(e); }
            finally { s_Loading = null; }
        }

        internal static void Unload(string name)
        {
            foreach (GameObject go in Engine.AllObjects())
                if (go.m_Transform.m_Parent == null && go.m_Scene == name) Engine.DestroyNow(go);
        }

        internal static void EndFrame() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => SceneSystem.Request(sceneName, mode == LoadSceneMode.Additive);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(SceneSystem.NameOf(sceneBuildIndex), LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => SceneSystem.Request(sceneName, mode == LoadSceneMode.Additive);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(SceneSystem.NameOf(sceneBuildIndex), LoadSceneMode.Single);
    }
}
