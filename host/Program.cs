// The host's console: starts the client through its own start chain (or the test panel) and reads
// plain commands from standard input, one a line, running frames while it waits:
//   screen            the active UI: each object's path with its text, and which are buttons,
//                     toggles and inputs; then the test panel's IMGUI controls, if any
//   click PATH        clicks the object at PATH (or the IMGUI button/toggle with that label)
//   type PATH TEXT    types TEXT into the input at PATH (or into IMGUI text field #n for PATH "#n")
//   frames N          runs N frames
//   quit              stops (so does the end of the input)
// Options: --test-panel (StarterGame instead of the chain), --no-server-list (no stand-in server is
// started: neither the server list nor the game servers), --server-list-only (only the server list,
// until Enter), --fresh (a new run folder), --run DIR (default run/ in the repository), --port N
// (the server list stand-in's port in the run's settings file, default that of the shipped
// settings, 18090; every port of the served list moves with it, see Run.Shift), --battle-port N (with
// --test-panel: the battle server stand-in's port, default 2001, the panel's).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            bool testPanel = Array.IndexOf(args, "--test-panel") >= 0;
            bool serverList = Array.IndexOf(args, "--no-server-list") < 0;
            int at = Array.IndexOf(args, "--run");
            string run = at >= 0 && at + 1 < args.Length ? args[at + 1] : Path.Combine(Run.Repo, "run");

            Run.Prepare(run, Array.IndexOf(args, "--fresh") >= 0);
            int port = Array.IndexOf(args, "--port");
            if (port >= 0 && port + 1 < args.Length) Run.SetServerListPort(int.Parse(args[port + 1]));
            if (Array.IndexOf(args, "--server-list-only") >= 0)
            {
                using (var alone = Run.StartServerList())
                {
                    Console.WriteLine("server list stand-in on " + alone.Host + " (Enter stops it)");
                    Console.ReadLine();
                }
                return 0;
            }
            ServerList.ServerListServer server = serverList && !testPanel ? Run.StartServerList() : null;
            var gameServers = server != null ? Run.StartGameServers() : new System.Collections.Generic.List<GameServer.Server>();
            if (gameServers.Count > 0) Team.Start(gameServers[0].Accounts);
            IDisposable social = Social.Start(gameServers);
            IDisposable boss = Boss.Start(gameServers);
            try
            {
                if (testPanel) { Scenes.TestPanel(); Run.StartBattleServer(args); }
                else Scenes.HealthyPrompt();

                var input = new BlockingCollection<string>();
                var reader = new Thread(() =>
                {
                    string line;
                    while ((line = Console.ReadLine()) != null) input.Add(line);
                    input.CompleteAdding();
                }) { IsBackground = true };
                reader.Start();

                while (!EngineLoop.QuitRequested)
                {
                    string line;
                    if (input.TryTake(out line))
                    {
                        if (!Command(line)) break;
                    }
                    else if (input.IsCompleted) break;
                    else Run.Frame();
                }
            }
            finally
            {
                server?.Dispose();
                foreach (var g in gameServers) g.Dispose();
                Team.Stop();
                social.Dispose();
                boss.Dispose();
                EngineLoop.Quit();
                PlayerPrefs.Save();
            }
            // the process ends with the application, as the player's does, whatever threads the client left running
            Environment.Exit(0);
            return 0;
        }

        /// <summary>Runs one command line; false for quit.</summary>
        public static bool Command(string line)
        {
            line = line.Trim();
            if (line.Length == 0) return true;
            string[] p = line.Split(new[] { ' ' }, 2);
            string rest = p.Length > 1 ? p[1].Trim() : string.Empty;
            switch (p[0])
            {
                case "quit":
                    return false;
                case "frames":
                    int n;
                    Run.Frames(int.TryParse(rest, out n) ? n : 1);
                    break;
                case "screen":
                    Console.Write(Screen());
                    break;
                case "click":
                    GameObject go = Find(rest);
                    if (go != null) Console.WriteLine(EngineLoop.Click(go) ? "clicked " + rest : "nothing takes a click at " + rest);
                    else { EngineLoop.ClickGUI(rest); Console.WriteLine("GUI click " + rest); }
                    Run.Frame();
                    break;
                case "cmd":
                    // a page command as the town's buttons give it (MainUIBtnPoint.OpenPage: "+PopupShop")
                    if (PageMgr.obj != null) PageMgr.obj.ExcuteCommand(rest);
                    Run.Frame();
                    break;
                case "type":
                    Type(rest);
                    Run.Frame();
                    break;
                case "hold":
                    Hold(rest);
                    break;
                case "drag":
                    Drag(rest);
                    break;
                default:
                    Console.WriteLine("commands: screen | click PATH | hold PATH FRAMES | drag FROM TO | type PATH TEXT | cmd COMMAND | frames N | quit");
                    break;
            }
            return true;
        }

        // "hold PATH N": the pointer pressed on PATH's handlers, N frames, then let go (a press held down)
        static void Hold(string rest)
        {
            int at = rest.LastIndexOf(' '), n = 0;
            GameObject go = at > 0 && int.TryParse(rest.Substring(at + 1), out n) ? Find(rest.Substring(0, at)) : null;
            if (go == null) { Console.WriteLine("hold PATH FRAMES: nothing at " + rest); return; }
            var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { pointerPress = go };
            foreach (var h in go.GetComponents<UnityEngine.EventSystems.IPointerDownHandler>()) h.OnPointerDown(data);
            Run.Frames(n);
            foreach (var h in go.GetComponents<UnityEngine.EventSystems.IPointerUpHandler>()) h.OnPointerUp(data);
            Console.WriteLine("held " + rest);
            Run.Frame();
        }

        // "drag FROM TO": FROM's drag begins and moves, the pointer enters TO (and the objects above it),
        // the drag ends: the events an EventTrigger hands to the inspector's listeners
        static void Drag(string rest)
        {
            string[] p = rest.Split(' ');
            GameObject from = p.Length == 2 ? Find(p[0]) : null, to = p.Length == 2 ? Find(p[1]) : null;
            if (from == null || to == null) { Console.WriteLine("drag FROM TO: nothing at " + rest); return; }
            var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { pointerPress = from, pointerDrag = from };
            Fire(from, UnityEngine.EventSystems.EventTriggerType.BeginDrag, data);
            Fire(from, UnityEngine.EventSystems.EventTriggerType.Drag, data);
            Run.Frame();
            data.pointerEnter = to;
            for (Transform t = to.transform; t != null; t = t.parent)
                foreach (var h in t.gameObject.GetComponents<UnityEngine.EventSystems.IPointerEnterHandler>()) h.OnPointerEnter(data);
            Fire(from, UnityEngine.EventSystems.EventTriggerType.EndDrag, data);
            Console.WriteLine("dragged " + rest);
            Run.Frame();
        }

        static void Fire(GameObject go, UnityEngine.EventSystems.EventTriggerType id, UnityEngine.EventSystems.BaseEventData data)
        {
            foreach (var trigger in go.GetComponents<UnityEngine.EventSystems.EventTrigger>())
                foreach (var e in trigger.triggers.ToArray())
                    if (e.eventID == id) e.callback.Invoke(data);
        }

        // PATH may hold spaces: the longest leading part that names an input wins
        static void Type(string rest)
        {
            for (int i = rest.Length; i > 0; i--)
            {
                if (i < rest.Length && rest[i] != ' ') continue;
                string path = rest.Substring(0, i);
                string text = i < rest.Length ? rest.Substring(i + 1) : string.Empty;
                int index;
                if (path.StartsWith("#") && int.TryParse(path.Substring(1), out index))
                {
                    EngineLoop.TypeGUI(index, text);
                    Console.WriteLine("GUI text field #" + index + " = " + text);
                    return;
                }
                GameObject go = Find(path);
                if (go != null && go.GetComponent<InputField>() != null)
                {
                    EngineLoop.Type(go, text);
                    Console.WriteLine("typed into " + path);
                    return;
                }
            }
            Console.WriteLine("no input at " + rest);
        }

        /// <summary>
        /// The active object at this path. A root's name may itself hold '/' (pages loaded from a
        /// bundle take the bundle's name), so every root whose name starts the path is tried.
        /// </summary>
        public static GameObject Find(string path)
        {
            path = path.Trim('/');
            foreach (GameObject go in EngineLoop.ActiveObjects())
            {
                if (go.transform.parent != null) continue;
                if (path == go.name) return go;
                if (!path.StartsWith(go.name + "/")) continue;
                Transform t = go.transform.Find(path.Substring(go.name.Length + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            // a path through an object whose name holds '/' (a page's frame, named by its bundle)
            foreach (GameObject go in EngineLoop.ActiveObjects())
                if (EngineLoop.PathOf(go) == path) return go;
            return null;
        }

        /// <summary>One line per active UI object: path, its text, and [button] [toggle on/off] [input].</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (GameObject go in EngineLoop.ActiveObjects())
            {
                var text = go.GetComponent<Text>();
                var button = go.GetComponent<Button>();
                var toggle = go.GetComponent<Toggle>();
                var input = go.GetComponent<InputField>();
                if (text == null && button == null && toggle == null && input == null) continue;
                sb.Append(EngineLoop.PathOf(go));
                if (button != null) sb.Append(button.enabled && button.interactable ? " [button]" : " [button off]");
                if (toggle != null) sb.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
                if (input != null) sb.Append(" [input \"").Append(input.text).Append("\"]");
                if (text != null && input == null && !string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text).Append('"');
                sb.Append('\n');
            }
            foreach (string control in EngineLoop.GUIControls) sb.Append("GUI ").Append(control).Append('\n');
            return sb.ToString();
        }
    }
}
