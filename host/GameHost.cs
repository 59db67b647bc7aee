/*
 * Drives the game without a screen: Start sets invariant culture, routes the Debug sink into Log
 * and Player.log, installs the Prefabs loaders, builds the scene and steps frames until TimeMag
 * has a server time. Command snapshots the open forms' texts and the switched objects' states,
 * then fakes pointer input or steps PlayerLoop for tap, hold, drag, aim or wait, and prints only
 * what differs afterwards. OpenForms, Find, Show and the snapshots all walk the UIManager canvas
 * layers in the same order. Program calls Start once, then Command once per input line, then Quit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GameFrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    // Does the Unity player's part: builds the start scene, runs frames and carries out typed
    // commands, printing what changed on the open forms and the scene's UI. The whole log goes to
    // Player.log in the save folder, as on the phone.
    public class GameHost
    {
        /// <summary>
        /// One fixed step of 1/30 s; every PlayerLoop.Step here is given this step, so game time
        /// advances by frame count, never by wall time.
        /// </summary>
        public const float Frame = 1f / 30;
        readonly TextWriter output;
        /// <summary>
        /// Every logged line in arrival order, written under lock(Log) together with its Player.log
        /// line so the two stay in the same order.
        /// </summary>
        public readonly List<string> Log = new List<string>();
        /// <summary>
        /// Error lines already sent to the error stream; a repeat makes Add return false and is not
        /// printed again.
        /// </summary>
        readonly HashSet<string> printed = new HashSet<string>();

        public GameHost(TextWriter output) { this.output = output; }

        public void Start()
        {
            // Sets invariant culture for new threads and this one, so numbers format and parse
            // with '.' whatever the machine's locale.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // Appends a name=value entry built from TimeServer.Start's result to GAME_HOSTS, after
            // a comma when a value is already set and alone when it is not.
            string hosts = Environment.GetEnvironmentVariable("GAME_HOSTS");
            string timeHost = "api.pinduoduo.com=" + TimeServer.Start();
            Environment.SetEnvironmentVariable("GAME_HOSTS", string.IsNullOrEmpty(hosts) ? timeHost : hosts + "," + timeHost);
            // AutoFlush writes each line out at once, so the file holds every line logged before a
            // crash.
            StreamWriter playerLog = new StreamWriter(Path.Combine(Application.persistentDataPath, "Player.log")) { AutoFlush = true };
            UnityEngine.Debug.Sink = (type, text) =>
            {
                string line = type + ": " + text;
                lock (Log)
                {
                    Log.Add(line);
                    playerLog.WriteLine(line);
                }
                // Errors go to the error stream, each once.
                if ((type == LogType.Error || type == LogType.Exception) && printed.Add(line)) Console.Error.WriteLine(line);
            };
            // Installed before Scene.Build and the first frame, so every prefab or asset load from
            // then on goes through Prefabs.
            Resources.Prefabs = Prefabs.Load;
            Resources.Assets = Prefabs.Asset;
            Scene.Build();
            // One second, 30 frames, so the scene's scripts have started before the wait for the
            // server time.
            Run(1);
            // As a phone waits for the network: the first server time arrives before play begins.
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            // Waits at most 10 s of wall time for UtcTime to leave 0, stepping one frame per pass;
            // on timeout Start returns with UtcTime still 0.
            while (TimeMag.GetInstance.UtcTime == 0 && clock.ElapsedMilliseconds < 10000)
            {
                System.Threading.Thread.Sleep(10);
                PlayerLoop.Step(Frame);
            }
        }

        // Runs frames for the given game seconds.
        public void Run(float seconds)
        {
            // Frames are the ceiling of seconds over Frame, less 1e-4 so float error cannot add a
            // frame: 1 s gives 30, 0.3 s gives 9, Frame gives 1, and zero or negative still runs
            // one frame.
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / Frame - 1e-4));
            for (int i = 0; i < frames; i++) PlayerLoop.Step(Frame);
        }

        // Carries out one typed command; false on quit.
        public bool Command(string line)
        {
            // A null separator splits on any whitespace and empty entries are dropped, so "tap
            // Ok" gives two parts.
            string[] parts = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # do nothing and print nothing.
            if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
            // Taken before the command so only what this command changed is printed; quit, show,
            // failures and the usage text return before any comparison.
            Dictionary<string, string> before = Snapshot();
            Dictionary<string, bool> shownBefore = Switched();
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "show":
                    output.WriteLine(Show());
                    return true;
                case "wait":
                    // Without a number, waits one second; a number that does not parse throws out
                    // of Command.
                    Run(parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1);
                    break;
                case "tap":
                    // A missing name, or one Find cannot resolve, prints "no button" and skips the
                    // diff; a tap is followed by 0.3 s, which is 9 frames.
                    if (parts.Length < 2 || !Tap(parts[1])) { output.WriteLine("no button " + (parts.Length > 1 ? parts[1] : "")); return true; }
                    Run(0.3f);
                    break;
                case "hold":
                    // Hold steps its own frames while the pointer is down, so no Run follows it.
                    if (parts.Length < 3 || !Hold(parts[1], float.Parse(parts[2], CultureInfo.InvariantCulture))) { output.WriteLine("no button " + (parts.Length > 1 ? parts[1] : "")); return true; }
                    break;
                case "aim":
                    // The pointer moves by pixels, up for a positive DY (in a round the view turns with it).
                    if (parts.Length < 3) { output.WriteLine("aim DX DY"); return true; }
                    // Moves the pointer relative to where it is; the single frame lets scripts
                    // read the move before the diff.
                    Input.mousePosition += new Vector3(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture), 0);
                    Run(Frame);
                    break;
                case "drag":
                    if (parts.Length < 3 || !Drag(parts[1], parts[2])) { output.WriteLine("cannot drag " + string.Join(" ", parts.Skip(1))); return true; }
                    Run(0.3f);
                    break;
                default:
                    output.WriteLine("commands: tap NAME, hold NAME SECONDS, drag FROM TO, aim DX DY, wait SECONDS, show, quit");
                    return true;
            }
            // Text and open/close changes print first, then the shown/hidden changes.
            PrintChanges(before, Snapshot());
            foreach (var p in Switched())
            {
                // An object newly in view is told only when shown.
                if (shownBefore.TryGetValue(p.Key, out bool was) ? was != p.Value : p.Value)
                    output.WriteLine(p.Key + ": " + (p.Value ? "shown" : "hidden"));
            }
            return true;
        }

        // Lets every script know the player is closing, as Unity does on quit.
        public void Quit()
        {
            foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
                mb.SendMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
        }

        // The open forms, last shown last, each with its active children.
        public List<GameObject> OpenForms()
        {
            List<GameObject> forms = new List<GameObject>();
            GameObject canvas = UIManager.GetInstance().gameObject;
            // Each canvas child is a layer; inside each, Normal then Fixed then PopUp, and only
            // forms active in the hierarchy count.
            foreach (Transform layer in canvas.transform)
                foreach (string kind in new[] { "Normal", "Fixed", "PopUp" })
                {
                    Transform node = layer.Find(kind);
                    if (node == null) continue;
                    foreach (Transform form in node) if (form.gameObject.activeInHierarchy) forms.Add(form.gameObject);
                }
            return forms;
        }

        /// <summary>
        /// Instantiated copies carry "(Clone)"; names are printed and matched without it.
        /// </summary>
        static string FormName(GameObject form) { return form.name.Replace("(Clone)", ""); }

        static string PathIn(Transform t, Transform root)
        {
            List<string> names = new List<string>();
            // Walks up to root, leaving root out: a Text at Panel/Title/Label under form Panel
            // gives "Title/Label", and the form's own Text gives "".
            for (; t != null && t != root; t = t.parent) names.Insert(0, t.name);
            return string.Join("/", names);
        }

        // A form's non-empty texts by their path in it.
        static IEnumerable<KeyValuePair<string, string>> Texts(GameObject form)
        {
            // Without the includeInactive flag, Texts on inactive objects are left out of
            // snapshots and Show.
            foreach (Text t in form.GetComponentsInChildren<Text>())
                if (!string.IsNullOrEmpty(t.text)) yield return new KeyValuePair<string, string>(PathIn(t.transform, form.transform), t.text);
        }

        Dictionary<string, string> Snapshot()
        {
            Dictionary<string, string> snap = new Dictionary<string, string>();
            foreach (GameObject form in OpenForms())
            {
                // Form keys are bracketed so PrintChanges can tell open/close entries from text
                // entries; two texts with the same path keep the last value.
                snap["[" + FormName(form) + "]"] = "open";
                foreach (var t in Texts(form)) snap[FormName(form) + "/" + t.Key] = t.Value;
            }
            return snap;
        }

        // The objects that a script has shown or hidden, by path, and whether they are shown: those
        // in the open forms, then those of the scene's UI (under the UI root, beside the forms' layers).
        Dictionary<string, bool> Switched()
        {
            Dictionary<string, bool> shown = new Dictionary<string, bool>();
            foreach (GameObject form in OpenForms()) Switched(form.transform, form.transform, FormName(form) + "/", shown);
            SceneUI(shown);
            return shown;
        }

        static void SceneUI(Dictionary<string, bool> shown)
        {
            Transform canvas = UIManager.GetInstance().transform;
            foreach (Transform node in canvas)
                if (node.Find("Normal") == null) Switched(node, canvas, "", shown);
        }

        static void Switched(Transform under, Transform root, string prefix, Dictionary<string, bool> shown)
        {
            foreach (Transform t in under.gameObject.GetComponentsInChildren<Transform>(true))
                if (t != root && t.gameObject.switched) shown[prefix + PathIn(t, root)] = t.gameObject.activeInHierarchy;
        }

        void PrintChanges(Dictionary<string, string> before, Dictionary<string, string> after)
        {
            foreach (var p in after)
            {
                // old is null for a new key: a label going from 3 to 4 prints "Form/Label: 3 ->
                // 4", a new one "Form/Label: 4"; a text that disappears is not reported.
                before.TryGetValue(p.Key, out string old);
                if (old == p.Value) continue;
                if (p.Key.StartsWith("[")) output.WriteLine("opened " + p.Key);
                else output.WriteLine(p.Key + ": " + (old == null ? "" : old + " -> ") + p.Value);
            }
            foreach (var p in before) if (p.Key.StartsWith("[") && !after.ContainsKey(p.Key)) output.WriteLine("closed " + p.Key);
        }

        // The open forms with their texts and buttons.
        public string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject form in OpenForms())
            {
                sb.AppendLine("[" + FormName(form) + "]");
                // Line breaks are flattened so each text takes one output line.
                foreach (var t in Texts(form)) sb.AppendLine("  " + t.Key + " = " + t.Value.Replace("\n", " "));
                List<string> buttons = new List<string>();
                foreach (Selectable s in form.GetComponentsInChildren<Selectable>())
                    if (s is Button || s is Toggle) buttons.Add(s.name);
                // Distinct lists a name repeated within the form once, keeping first-seen order.
                if (buttons.Count > 0) sb.AppendLine("  buttons: " + string.Join(" ", buttons.Distinct()));
                Dictionary<string, bool> inForm = new Dictionary<string, bool>();
                Switched(form.transform, form.transform, "", inForm);
                Shown(sb, "  ", inForm);
            }
            Dictionary<string, bool> scene = new Dictionary<string, bool>();
            SceneUI(scene);
            Shown(sb, "", scene);
            // TrimEnd drops the last line break, so callers print the result with WriteLine.
            return sb.ToString().TrimEnd();
        }

        // The objects that the scripts switched on.
        static void Shown(StringBuilder sb, string indent, Dictionary<string, bool> switched)
        {
            List<string> on = switched.Where(p => p.Value).Select(p => p.Key).ToList();
            if (on.Count > 0) sb.AppendLine(indent + "shown: " + string.Join(" ", on));
        }

        // The object named NAME (or ending in the path NAME) under the open forms, topmost first.
        public GameObject Find(string name)
        {
            List<GameObject> forms = OpenForms();
            // Searches from the last open form back, so the topmost wins; within a form the first
            // active match in child order is returned.
            for (int i = forms.Count - 1; i >= 0; i--)
            {
                foreach (Transform t in forms[i].GetComponentsInChildren<Transform>())
                {
                    string path = FormName(forms[i]) + "/" + PathIn(t, forms[i].transform);
                    // && binds before ||, so the last test matches only the form's own root
                    // against the form's name; "Shop/Buy" also matches by path suffix.
                    if (t.name == name || path.EndsWith("/" + name) || FormName(forms[i]) == name && t == forms[i].transform)
                        return t.gameObject;
                }
            }
            return null;
        }

        // Presses the pointer on the object: the next frame reads the mouse button going down there.
        static PointerEventData PointerDown(GameObject go)
        {
            // Presses the mouse at the object's world position before the down handlers run.
            Input.Press(go.transform.position);
            PointerEventData data = new PointerEventData(EventSystem.current) { pointerPress = go, pointerEnter = go };
            foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) PlayerLoop.Guard(() => h.OnPointerDown(data));
            return data;
        }

        public bool Tap(string name)
        {
            GameObject go = Find(name);
            if (go == null) return false;
            PointerEventData data = PointerDown(go);
            // Up and click follow down in the same call, with no frame between them.
            foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) PlayerLoop.Guard(() => h.OnPointerUp(data));
            foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) PlayerLoop.Guard(() => h.OnPointerClick(data));
            return true;
        }

        // Holds a pointer down on the object for the given game seconds (the fire button fires while held).
        public bool Hold(string name, float seconds)
        {
            GameObject go = Find(name);
            if (go == null) return false;
            PointerEventData data = PointerDown(go);
            // Stays set through every frame of Run, then is cleared before the pointer-up handlers
            // run.
            Input.pointerHeld = true;
            Run(seconds);
            Input.pointerHeld = false;
            foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) PlayerLoop.Guard(() => h.OnPointerUp(data));
            return true;
        }

        // The object itself, else the first below it that takes pointer events (a slot's cell).
        static GameObject Handler(GameObject go)
        {
            // A null passes through unchanged so Drag's null check catches a name Find missed.
            if (go == null || go.GetComponent<IEventSystemHandler>() != null) return go;
            IEventSystemHandler h = go.GetComponentInChildren<IEventSystemHandler>();
            // When nothing at or below the object takes events, the object itself is returned.
            return h != null ? ((Component)h).gameObject : go;
        }

        public bool Drag(string from, string to)
        {
            GameObject a = Handler(Find(from)), b = Handler(Find(to));
            if (a == null || b == null) return false;
            Input.Press(a.transform.position);
            PointerEventData data = new PointerEventData(EventSystem.current) { pointerDrag = a, pointerEnter = a, position = a.transform.position };
            // Begin, a frame, move to b, drag, a frame, then end; pointerEnter is b at the end so
            // the end handlers see the drop target.
            foreach (IBeginDragHandler h in a.GetComponents<IBeginDragHandler>()) PlayerLoop.Guard(() => h.OnBeginDrag(data));
            PlayerLoop.Step(Frame);
            data.pointerEnter = b;
            Input.mousePosition = data.position = b.transform.position;
            foreach (IDragHandler h in a.GetComponents<IDragHandler>()) PlayerLoop.Guard(() => h.OnDrag(data));
            PlayerLoop.Step(Frame);
            foreach (IEndDragHandler h in a.GetComponents<IEndDragHandler>()) PlayerLoop.Guard(() => h.OnEndDrag(data));
            return true;
        }
    }
}
