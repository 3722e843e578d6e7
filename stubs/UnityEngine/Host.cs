// Stand-in for the Unity engine: the host side of it. Scene builders, the frame loop with the script
// lifecycle (Awake, OnEnable, Start, FixedUpdate, Update, coroutines, invokes, LateUpdate, destroy),
// keys and pointer events as the EventSystem dispatches them. Not Unity's code; a program that hosts
// the game's scripts (play/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static bool building;
        static readonly List<GameObject> made = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<(MonoBehaviour m, string name, double at, float rate)> invokes = new List<(MonoBehaviour, string, double, float)>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int activeScene = -1, pendingScene = -1;
        internal static double now;
        /// <summary>Names of the 32 layers, for LayerMask; the host adds the project's own.</summary>
        public static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }

        /// <summary>The object at a path of names from a scene root, such as "Canvas/Settings/Fps".</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            foreach (Transform r in roots.Where(r => r.name == parts[0]))
            {
                Transform t = r;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        internal static IEnumerable<GameObject> AllObjects() { return roots.ToList().SelectMany(r => r.Subtree()).Select(t => t.gameObject); }

        internal static void Created(GameObject g)
        {
            roots.Add(g.transform);
            if (building) made.Add(g);
        }
        internal static void Added(Component c)
        {
            if (!building && c is MonoBehaviour && c.gameObject.activeInHierarchy) Wake(c.gameObject, true);
        }
        internal static void Activate(GameObject g) { Wake(g, false); }
        static void Wake(GameObject g, bool onlyNew)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (m.awoken) { if (onlyNew) continue; }
                else if (building) continue;
                else { m.awoken = true; Send(m, "Awake"); }
                if (m.enabledField && g.activeInHierarchy && !m.destroyed) Send(m, "OnEnable");
            }
        }
        internal static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (m.awoken && m.enabledField) Send(m, "OnDisable");
                m.StopAllCoroutines();
            }
        }
        internal static void AwakeTree(GameObject root)
        {
            foreach (Transform t in root.transform.Subtree().ToList()) if (t.gameObject.activeInHierarchy) Wake(t.gameObject, true);
        }

        /// <summary>Loads a scene in a frame of its own (the first scene of a run); loads the code asks for wait for the next frame.</summary>
        public static void LoadScene(int buildIndex) { pendingScene = buildIndex; Frame(); }
        static void LoadPending()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (Transform r in roots.ToList()) if (!r.gameObject.keep) DestroyNow(r.gameObject);
            activeScene = index;
            building = true;
            made.Clear();
            try { scenes[index](); }
            finally { building = false; }
            foreach (GameObject g in made.ToList()) if (g && g.activeInHierarchy) Wake(g, true);
        }

        internal static MethodInfo FindMethod(Type type, string name, int args = -1)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name, args), out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && (args < 0 || x.GetParameters().Length == args));
            return methods[(type, name, args)] = m;
        }

        /// <summary>Calls a message method (Awake, Update, OnTriggerStay…) if the script has it; an exception is logged and the loop goes on.</summary>
        public static object Send(object target, string method, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null) return null;
            try { return m.Invoke(target, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { c.done = true; return; }
            object y = c.routine.Current;
            c.resumeFrame = Time.frameCount + 1;
            c.resumeAt = 0;
            c.waitFor = null;
            if (y is WaitForSeconds w) c.resumeAt = now + w.seconds;
            else if (y is Coroutine n) c.waitFor = n;
            else if (y is IEnumerator e) c.waitFor = c.owner.StartCoroutine(e);
            if (!running.Contains(c)) running.Add(c);
        }

        internal static void AddInvoke(MonoBehaviour m, string name, float time, float rate) { invokes.Add((m, name, now + time, rate)); }

        internal static void Destroy(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }
        static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                foreach (Transform t in g.transform.Subtree().ToList())
                {
                    foreach (Component c in t.gameObject.components) { c.destroyed = true; Object.byId.Remove(c.id); if (c is MonoBehaviour m) m.StopAllCoroutines(); }
                    t.gameObject.destroyed = true;
                    Object.byId.Remove(t.gameObject.id);
                }
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform); else roots.Remove(g.transform);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour m) { if (m.awoken && m.enabledField && c.gameObject.activeInHierarchy) Send(m, "OnDisable"); m.StopAllCoroutines(); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
            Object.byId.Remove(o.id);
        }

        static List<MonoBehaviour> Scripts()
        {
            return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.enabledField && m.awoken).ToList();
        }
        static void Each(string message, List<MonoBehaviour> scripts)
        {
            foreach (MonoBehaviour m in scripts) if (!m.destroyed && m.isActiveAndEnabled) Send(m, message);
        }

        /// <summary>Runs one frame of Time.fixedDeltaTime.</summary>
        public static void Frame()
        {
            // Each frame advances game time by exactly Time.fixedDeltaTime, sets deltaTime to that
            // same value and runs FixedUpdate once. Unity's frames have varying deltaTime and may
            // run FixedUpdate zero, one or several times per frame.
            float dt = Time.fixedDeltaTime;
            now += dt;
            Time.deltaTime = dt;
            Time.frameCount++;
            // As in Unity, a scene loads at the start of a frame whose Start and Update follow.
            if (pendingScene >= 0) LoadPending();
            foreach (MonoBehaviour m in Scripts()) if (!m.started && !m.destroyed && m.isActiveAndEnabled) { m.started = true; Send(m, "Start"); }
            List<MonoBehaviour> scripts = Scripts();
            Each("FixedUpdate", scripts);
            foreach (Component c in AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList()) if (!c.destroyed) c.Step(dt);
            Physics.Triggers();
            Each("Update", Scripts());
            for (int i = 0; i < invokes.Count; i++)
            {
                var inv = invokes[i];
                if (!inv.m) { invokes.RemoveAt(i--); continue; }
                if (inv.at > now + 1e-6) continue;
                invokes[i] = (inv.m, inv.name, inv.at + inv.rate, inv.rate);
                if (inv.m.isActiveAndEnabled) Send(inv.m, inv.name);
            }
            foreach (Coroutine c in running.ToList())
            {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (Time.frameCount < c.resumeFrame || c.resumeAt > now + 1e-6 || c.waitFor != null && !c.waitFor.done) continue;
                Advance(c);
            }
            running.RemoveAll(c => c.done);
            Each("LateUpdate", Scripts());
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            Input.down.Clear();
            Input.up.Clear();
            foreach (PointerEventData d in pointers.Values) d.delta = Vector2.zero;
        }

        /// <summary>Runs frames for the given seconds of game time, or until the game quits.</summary>
        public static void Run(float seconds)
        {
            for (int n = Mathf.RoundToInt(seconds / Time.fixedDeltaTime); n > 0 && !quit; n--) Frame();
        }

        /// <summary>Application.Quit: scripts get OnApplicationQuit, then the host's loop ends.</summary>
        internal static void Quit()
        {
            if (quit) return;
            quit = true;
            foreach (MonoBehaviour m in Scripts()) Send(m, "OnApplicationQuit");
        }

        // ---- keys ----
        public static void KeyDown(KeyCode k) { Input.held.Add(k); Input.down.Add(k); }
        public static void KeyUp(KeyCode k) { Input.held.Remove(k); Input.up.Add(k); }
        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }

        // ---- pointers, dispatched as the EventSystem does ----
        static readonly Dictionary<int, PointerEventData> pointers = new Dictionary<int, PointerEventData>();
        static readonly Dictionary<int, (GameObject press, GameObject drag, bool dragging)> pressed = new Dictionary<int, (GameObject, GameObject, bool)>();
        internal static int TouchCount { get { return pointers.Keys.Count(k => k >= 0); } }

        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go ? go.transform : null; t != null; t = t.parent)
                if (t.gameObject.components.OfType<T>().Any(h => h is Behaviour b && b.isActiveAndEnabled)) return t.gameObject;
            return null;
        }
        static void Execute<T>(GameObject go, Action<T> call) where T : class
        {
            if (!go) return;
            // Handlers are called only on components that are a Behaviour and isActiveAndEnabled.
            // Unity's ExecuteEvents also calls a handler on a component that is not a Behaviour.
            foreach (T h in go.components.OfType<T>().ToList()) if (h is Behaviour b && b.isActiveAndEnabled) Call(() => call(h));
        }
        static void Call(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

        public static void PointerDown(GameObject target, int pointerId = -1)
        {
            PointerEventData d = new PointerEventData { pointerId = pointerId, position = Input.mousePosition, delta = Vector2.zero };
            d.pressPosition = d.position;
            d.pointerCurrentRaycast = new RaycastResult { gameObject = target };
            pointers[pointerId] = d;
            GameObject press = Handler<IPointerDownHandler>(target);
            Execute<IPointerDownHandler>(press, h => h.OnPointerDown(d));
            pressed[pointerId] = (press ?? Handler<IPointerClickHandler>(target), Handler<IDragHandler>(target), false);
        }

        public static void PointerMove(float dx, float dy, int pointerId = -1)
        {
            PointerEventData d;
            if (!pointers.TryGetValue(pointerId, out d)) return;
            d.delta = new Vector2(dx, dy);
            d.position += d.delta;
            if (pointerId < 0) Input.mousePosition = d.position;
            var p = pressed[pointerId];
            pressed[pointerId] = (p.press, p.drag, true);
            // OnDrag goes out on every move after a press, with no drag threshold and no
            // OnInitializePotentialDrag or OnBeginDrag before it. Unity's EventSystem sends
            // OnBeginDrag once the pointer passes its pixel drag threshold, and only then OnDrag.
            Execute<IDragHandler>(p.drag, h => h.OnDrag(d));
        }

        public static void PointerUp(GameObject over, int pointerId = -1)
        {
            PointerEventData d;
            if (!pointers.TryGetValue(pointerId, out d)) return;
            var p = pressed[pointerId];
            d.pointerCurrentRaycast = new RaycastResult { gameObject = over };
            Execute<IPointerUpHandler>(p.press, h => h.OnPointerUp(d));
            if (p.press && Handler<IPointerClickHandler>(over) == p.press) Execute<IPointerClickHandler>(p.press, h => h.OnPointerClick(d));
            if (p.dragging) Execute<IEndDragHandler>(p.drag, h => h.OnEndDrag(d));
            pointers.Remove(pointerId);
            pressed.Remove(pointerId);
        }

        public static void PointerEnter(GameObject target) { Hover<IPointerEnterHandler>(target, (h, d) => h.OnPointerEnter(d)); }
        public static void PointerExit(GameObject target) { Hover<IPointerExitHandler>(target, (h, d) => h.OnPointerExit(d)); }
        static void Hover<T>(GameObject target, Action<T, PointerEventData> call) where T : class
        {
            PointerEventData d = new PointerEventData { pointerId = -1, position = Input.mousePosition };
            d.pointerCurrentRaycast = new RaycastResult { gameObject = target };
            // Enter or exit reaches every handler from the target up to its scene root. Unity's
            // EventSystem sends these only along the part of the hierarchy that the old and new
            // hovered objects do not share.
            for (Transform t = target.transform; t != null; t = t.parent) Execute<T>(t.gameObject, h => call(h, d));
        }
    }
}
