// Stand-in for the Unity engine (UnityEngine.dll), which does not run here: the frame loop that
// calls the scripts as Unity does (Awake, OnEnable, Start, FixedUpdate, trigger and collision
// messages, Update, coroutines, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationQuit), and the
// statics it drives: Time, Input, Event, Application, Debug, Screen, Cursor, Resources. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>The host's loop. A start program builds the scene, then calls Frame() until Application.Quit.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<ScriptableObject> scriptables = new List<ScriptableObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        static double lastFrame;

        /// <summary>Set by Application.Quit: the loop ends after the current frame.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Fixed frame time in seconds; 0 means real time between frames.</summary>
        public static float FixedDeltaTime { get; set; }
        /// <summary>Called with each Debug line; the start prints them.</summary>
        public static Action<string> Log = Console.WriteLine;
        /// <summary>What the OnGUI calls drew in the last frame's repaint pass.</summary>
        public static List<string> GuiDraws { get; private set; } = new List<string>();

        class InvokeCall { public MonoBehaviour target; public string method; public float at, repeat; }

        /// <summary>Forgets the scene, for a start program or a test that builds another.</summary>
        public static void Reset()
        {
            // Unloading a scene destroys its objects, so their scripts close what they opened.
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear(); scriptables.Clear(); contacts.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
            QuitRequested = false; Time.time = 0; Time.frameCount = 0; Time.deltaTime = 0;
            Input.Reset(); GuiDraws = new List<string>(); lastFrame = clock.Elapsed.TotalSeconds;
        }

        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed);

        internal static IEnumerable<Component> AllComponents() => objects.Where(g => !g.destroyed).SelectMany(g => g.components).Where(c => !c.destroyed).ToList();
        static List<MonoBehaviour> Live() => AllComponents().OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList();

        internal static bool CallIfPresent(object target, string method, params object[] args)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, args.Select(a => a.GetType()).ToArray(), null);
                if (m == null) continue;
                try
                {
                    object r = m.Invoke(target, args);
                    if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
                }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
                return true;
            }
            return false;
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; CallIfPresent(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) CallIfPresent(mb, "OnEnable");
        }

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            foreach (Transform t in g.transform.SelfAndDescendants().ToList())
            {
                if (t.gameObject != g && !t.gameObject.selfActive) continue;
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (nowActive) Wake(mb);
                    else if (mb.enabled && mb.awoken) { StopCoroutines(mb, x => true); CallIfPresent(mb, "OnDisable"); }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(mb); else CallIfPresent(mb, "OnDisable");
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToList()) DestroyNow(c);
                g.transform.parent = null;
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.isActiveAndEnabled) CallIfPresent(mb, "OnDisable");
                    CallIfPresent(mb, "OnDestroy");
                    StopCoroutines(mb, x => true); CancelInvoke(mb, null);
                }
                c.destroyed = true;
            }
            else { obj.destroyed = true; scriptables.Remove(obj as ScriptableObject); }
        }

        internal static Object Clone(Object original)
        {
            if (original is GameObject g)
            {
                var copy = new GameObject(g.name + "(Clone)", g.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { tag = g.tag, layer = g.layer };
                copy.selfActive = g.selfActive;
                copy.transform.localPosition = g.transform.localPosition;
                copy.transform.localRotation = g.transform.localRotation;
                copy.transform.localScale = g.transform.localScale;
                foreach (Component c in g.components.Skip(1))
                {
                    var cc = (Component)copy.AddComponent(c.GetType());
                    CopyFields(c, cc);
                }
                foreach (Transform child in g.transform.children.ToList())
                    ((GameObject)Clone(child.gameObject)).transform.SetParent(copy.transform, false);
                return copy;
            }
            if (original is Component comp) return ((GameObject)Clone(comp.gameObject)).GetComponent(comp.GetType());
            var o = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, o);
            return o;
        }

        static void CopyFields(object from, object to)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.Name != "gameObjectRef" && !f.IsInitOnly) f.SetValue(to, f.GetValue(from));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.waitUntil = 0; c.endOfFrame = false; c.waitingFor = null; c.waitingForWww = null;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { c.done = true; return; }
            object y = c.routine.Current;
            if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
            else if (y is WaitForEndOfFrame) c.endOfFrame = true;
            else if (y is Coroutine inner) c.waitingFor = inner;
            else if (y is IEnumerator nested) c.waitingFor = StartCoroutine(c.owner, nested);
            else if (y is WWW www) c.waitingForWww = www;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(x => x.owner == owner && which(x)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        internal static void Invoke(MonoBehaviour mb, string method, float time, float repeat) =>
            invokes.Add(new InvokeCall { target = mb, method = method, at = Time.time + time, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) => invokes.Any(i => i.target == mb && i.method == method);

        /// <summary>Runs one frame, as Unity's player loop does.</summary>
        public static void Frame()
        {
            double now = clock.Elapsed.TotalSeconds;
            Time.deltaTime = FixedDeltaTime > 0 ? FixedDeltaTime : Math.Min(0.333f, (float)(now - lastFrame));
            lastFrame = now;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup = (float)now;
            Time.frameCount++;

            foreach (MonoBehaviour mb in Live().Where(b => !b.started))
            {
                mb.started = true;
                CallIfPresent(mb, "Start");
            }
            // FixedUpdate runs exactly once per frame here, whatever the frame's length. Unity
            // runs it zero or more times per frame, stepping by Time.fixedDeltaTime.
            foreach (MonoBehaviour mb in Live()) if (mb.isActiveAndEnabled) CallIfPresent(mb, "FixedUpdate");
            Contacts();
            foreach (MonoBehaviour mb in Live()) if (mb.isActiveAndEnabled && mb.started) CallIfPresent(mb, "Update");

            foreach (InvokeCall i in invokes.Where(x => x.at <= Time.time).ToList())
            {
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                if (i.target.isActiveAndEnabled || i.repeat <= 0) CallIfPresent(i.target, i.method);
            }
            ResumeCoroutines(false);

            foreach (MonoBehaviour mb in Live()) if (mb.isActiveAndEnabled && mb.started) CallIfPresent(mb, "LateUpdate");

            RunGui();
            ResumeCoroutines(true);

            foreach (var d in toDestroy.Where(x => x.Value <= Time.time).ToList()) { toDestroy.Remove(d); DestroyNow(d.Key); }
            Input.EndFrame();
        }

        static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

        /// <summary>
        /// The physics step, plainly: two colliders touch while their bounds overlap and one of them
        /// has a Rigidbody. Both objects' scripts get OnTriggerEnter/Stay/Exit(Collider) when either
        /// is a trigger, else OnCollisionEnter/Stay/Exit(Collision).
        /// </summary>
        static void Contacts()
        {
            var live = AllComponents().OfType<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            foreach (Collider a in live.Where(c => c.attachedRigidbody != null))
                foreach (Collider b in live)
                {
                    Bounds p = a.bounds, q = b.bounds;
                    bool overlap = Enumerable.Range(0, 3).All(i => Math.Abs(p.center[i] - q.center[i]) <= p.extents[i] + q.extents[i]);
                    if (a.gameObject != b.gameObject && overlap && !now.Contains(new KeyValuePair<Collider, Collider>(b, a)))
                        now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            foreach (var pair in now) Contact(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in contacts.Where(x => !now.Contains(x) && !x.Key.destroyed && !x.Value.destroyed)) Contact(pair, "Exit");
            contacts = now;
        }

        static void Contact(KeyValuePair<Collider, Collider> pair, string when)
        {
            bool trigger = pair.Key.isTrigger || pair.Value.isTrigger;
            string method = (trigger ? "OnTrigger" : "OnCollision") + when;
            foreach (var (self, other) in new[] { (pair.Key, pair.Value), (pair.Value, pair.Key) })
                foreach (MonoBehaviour mb in self.gameObject.components.OfType<MonoBehaviour>().Where(m => !m.destroyed).ToList())
                    if (!CallIfPresent(mb, method, trigger ? (object)other : new Collision { collider = other })) CallIfPresent(mb, method);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.endOfFrame != endOfFrame || !c.owner.gameObject.activeInHierarchy) continue;
                if (c.waitUntil > Time.time || (c.waitingFor != null && !c.waitingFor.done) || (c.waitingForWww != null && !c.waitingForWww.isDone)) continue;
                Step(c);
                if (c.done) coroutines.Remove(c);
            }
        }

        static void RunGui()
        {
            var guis = Live().Where(b => b.started && b.GetType().GetMethod("OnGUI", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null).ToList();
            var events = Input.FrameEvents();
            events.Add(new Event { type = EventType.Layout, mousePosition = Input.GuiMouse });
            events.Add(new Event { type = EventType.Repaint, mousePosition = Input.GuiMouse });
            var draws = new List<string>();
            foreach (Event e in events)
            {
                Event.current = e;
                GUI.BeginPass(e.type == EventType.Repaint ? draws : null);
                foreach (MonoBehaviour mb in guis) if (mb.isActiveAndEnabled) CallIfPresent(mb, "OnGUI");
            }
            GUI.EndFrame();
            GuiDraws = draws;
        }

        /// <summary>Calls OnApplicationQuit on the live scripts, as Unity does at quit.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in AllComponents().OfType<MonoBehaviour>().Where(b => b.awoken).ToList()) CallIfPresent(mb, "OnApplicationQuit");
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Here this is always equal to deltaTime. In Unity, unscaled time ignores Time.timeScale
        /// while deltaTime is scaled by it.
        /// </summary>
        public static float unscaledDeltaTime => deltaTime;
        /// <summary>
        /// Nothing in this loop reads this value; frame time comes from Engine.FixedDeltaTime
        /// instead. In Unity it sets the FixedUpdate step.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeSinceLevelLoad => time;
        public static float realtimeSinceStartup { get; internal set; }
        /// <summary>
        /// Setting timeScale changes nothing in this stub: time and deltaTime advance the same way.
        /// Unity scales both by it, and 0 stops them.
        /// </summary>
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        public static void Quit() { Engine.QuitRequested = true; }
        public static string dataPath => Path.GetFullPath("Assets");
        public static string persistentDataPath => Path.GetFullPath(".");
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        /// <summary>
        /// This only writes the address to the log. Unity opens it in the system's browser or
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log?.Invoke(message == null ? "Null" : message.ToString());
        public static void Log(object message, Object context) => Log(message);
        /// <summary>
        /// Warnings, errors and exceptions all go to the same Log line here, with no level marked
        /// and the context ignored. Unity tags each with its own log type.
        /// </summary>
        public static void LogWarning(object message) => Log(message);
        public static void LogWarning(object message, Object context) => Log(message);
        public static void LogError(object message) => Log(message);
        public static void LogError(object message, Object context) => Log(message);
        public static void LogException(Exception e) => Log(e);
        /// <summary>
        /// These calls do nothing here. Unity draws the line in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        /// <summary>
        /// This only logs. Unity pauses the editor.
        /// </summary>
        public static void Break() => Log("Debug.Break");
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height start at a fixed 1920×1080 and can be assigned directly here. In Unity
        /// they are read-only and report the real window size.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static bool fullScreen { get; set; }
        public static bool showCursor { get => Cursor.visible; set => Cursor.visible = value; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        /// <summary>
        /// This is the text re-encoded as UTF-8, so a binary file's bytes do not survive. Unity
        /// returns the file's raw bytes.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".csv", ".bytes", ".html", ".yaml" };

        /// <summary>A text file under an Assets/**/Resources folder, a colour scale kept as a PNG there, or a blank placeholder for missing art.</summary>
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string file = Find(path);
                if (file != null) return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
                if (type == typeof(TextAsset)) return null;
            }
            // A prefab that cannot be found still gives an object here, as does any other type
            // below. Unity's Resources.Load returns null when nothing is found at the path.
            if (type == typeof(GameObject))
            {
                // A missing prefab is an inactive blank sphere (a mesh, its renderer and collider),
                // kept out of the scene's lookups.
                var g = GameObject.CreatePrimitive(PrimitiveType.Sphere); g.name = Path.GetFileName(path); g.SetActive(false);
                return g;
            }
            if (type == typeof(Texture2D) && Find(path, ".png") is string image) return ReadPng(image);
            var o = (Object)Activator.CreateInstance(type == typeof(Object) ? typeof(Texture2D) : type, true);
            o.name = Path.GetFileName(path);
            return o;
        }
        /// <summary>
        /// A PNG image as the plainest encoder writes it: 8-bit RGB, unfiltered rows. Its first row
        /// is the top, as Unity's y counts up from the bottom.
        /// </summary>
        static Texture2D ReadPng(string file)
        {
            byte[] png = File.ReadAllBytes(file);
            int Int(int at) => png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
            int w = Int(16), h = Int(20);
            var idat = new MemoryStream();
            for (int at = 8; at < png.Length; at += Int(at) + 12)
                if (Encoding.ASCII.GetString(png, at + 4, 4) == "IDAT") idat.Write(png, at + 8, Int(at));
            idat.Position = 2; // the zlib header
            var rows = new MemoryStream();
            using (var d = new DeflateStream(idat, CompressionMode.Decompress)) d.CopyTo(rows);
            byte[] p = rows.ToArray();
            var t = new Texture2D(w, h) { name = Path.GetFileNameWithoutExtension(file) };
            for (int y = 0; y < h; y++)
                for (int x = 0, at = y * (3 * w + 1) + 1; x < w; x++, at += 3)
                    t.SetPixel(x, h - 1 - y, new Color(p[at] / 255f, p[at + 1] / 255f, p[at + 2] / 255f));
            return t;
        }
        static string Find(string path, params string[] extensions)
        {
            if (!Directory.Exists("Assets")) return null;
            foreach (string dir in Directory.GetDirectories("Assets", "Resources", SearchOption.AllDirectories))
                foreach (string ext in extensions.Length > 0 ? extensions : textExtensions)
                    if (File.Exists(Path.Combine(dir, path + ext))) return Path.Combine(dir, path + ext);
            return null;
        }
        /// <summary>
        /// This does nothing here. Unity frees unreferenced assets and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}
