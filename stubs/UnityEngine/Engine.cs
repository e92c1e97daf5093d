// Stand-in for the Unity engine: the player loop behind the public classes (object registry,
// lifecycle by method name, Instantiate's deep copy, Destroy, coroutines, Invoke, scene switches,
// the fixed-step physics with trigger and collision messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

#pragma warning disable SYSLIB0050 // the engine decides by [Serializable] and [NonSerialized], as Unity does

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Component> components = new();
        internal static readonly List<Coroutine> routines = new();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object target, float due)> doomed = new List<(Object, float)>();
        internal static readonly Dictionary<string, Action> builders = new();
        internal static readonly List<Exception> exceptions = new();
        internal static readonly List<Task> requests = new();
        internal static readonly List<AsyncOperation> sceneOps = new();
        static readonly List<GameObject> built = new();
        static readonly List<MonoBehaviour> unstarted = new();
        static readonly Dictionary<(Type, string), (MethodInfo, int)> methods = new();
        static readonly Dictionary<Type, bool> storable = new();
        static List<(Component a, Component b, bool trigger)> touching = new List<(Component, Component, bool)>();
        internal static string scene = "", nextScene;
        internal static int frame, sceneFrame;
        static bool building;
        static double fixedAccum;
        static int ids;

        internal static int NextId() => ++ids;

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            if (building)
            {
                built.Add(g);
            }
        }

        internal static void Attach(GameObject g, Component c)
        {
            c.go = g;
            g.comps.Add(c);
            components.Add(c);
        }

        internal static bool LiveOn(Component c) => !c.destroyed && c.go != null && !c.go.destroyed && !c.go.IsPrefab;

        internal static IEnumerable<GameObject> Searchable() => objects.ToArray().Where(g => g.activeInHierarchy && !g.IsPrefab);

        static bool Deferred(GameObject g) => building || g.IsPrefab;

        internal static Component AddComponent(GameObject g, Type type)
        {
            if (g.destroyed || type == typeof(Transform))
            {
                return g.destroyed ? null : g.tr;
            }
            if (type == typeof(RectTransform))
            {
                if (!(g.tr is RectTransform))
                {
                    ReplaceTransform(g);
                }
                return g.tr;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in rc.types)
                {
                    if (t != null && !t.IsAbstract && g.GetComponent(t) == null)
                    {
                        AddComponent(g, t);
                    }
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(g, c);
            if (c is MonoBehaviour mb && g.activeInHierarchy && !Deferred(g))
            {
                Wake(mb);
            }
            return c;
        }

        static void ReplaceTransform(GameObject g)
        {
            Transform old = g.tr;
            var rt = new RectTransform { go = g };
            rt.CopyFrom(old);
            rt.parentTr = old.parentTr;
            if (old.parentTr != null)
            {
                old.parentTr.kids[old.parentTr.kids.IndexOf(old)] = rt;
            }
            rt.kids.AddRange(old.kids);
            rt.kids.ForEach(k => k.parentTr = rt);
            g.comps[g.comps.IndexOf(old)] = rt;
            components[components.IndexOf(old)] = rt;
            g.tr = rt;
            old.destroyed = true;
        }

        // ---- calling script methods ----

        internal static (MethodInfo method, int args) FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var found))
            {
                for (Type t = type; found.Item1 == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
                        {
                            found = (m, m.GetParameters().Length);
                            break;
                        }
                    }
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        internal static object Call(object target, (MethodInfo method, int args) m, object arg)
        {
            try
            {
                return m.method.Invoke(target, m.args == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Report(e);
            }
            return null;
        }

        internal static void Report(Exception e)
        {
            lock (exceptions)
            {
                exceptions.Add(e);
            }
            Debug.LogException(e);
        }

        internal static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        /// <summary>Calls a lifecycle method if the script has one; an IEnumerator result runs as a coroutine.</summary>
        static void Send(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m.method != null && Call(mb, m, null) is IEnumerator e)
            {
                StartCoroutine(mb, e);
            }
        }

        /// <summary>Sends a message to the MonoBehaviours of an object; false when none has the method.</summary>
        internal static bool Deliver(GameObject g, string name, object arg)
        {
            bool any = false;
            if (Object.Alive(g))
            {
                foreach (Component c in g.comps.ToArray())
                {
                    var m = c is MonoBehaviour && !c.destroyed ? FindMethod(c.GetType(), name) : default;
                    if (m.method != null)
                    {
                        any = true;
                        Call(c, m, arg);
                    }
                }
            }
            return any;
        }

        internal static void SendMessage(GameObject g, string name, object arg)
        {
            if (!Deliver(g, name, arg))
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        // ---- activation ----

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                unstarted.Add(mb);
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.enabledCalled && !mb.destroyed && mb.go.activeInHierarchy)
            {
                mb.enabledCalled = true;
                Send(mb, "OnEnable");
            }
        }

        static void Awaken(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && g.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
        }

        static void ActivateTree(GameObject g)
        {
            if (!g.activeInHierarchy || Deferred(g))
            {
                return;
            }
            Awaken(g);
            foreach (Transform k in g.tr.kids.ToArray())
            {
                ActivateTree(k.gameObject);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (mb.enabledCalled)
            {
                mb.enabledCalled = false;
                Send(mb, "OnDisable");
            }
        }

        static void DeactivateTree(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                }
            }
            StopRoutines(g);
            foreach (Transform k in g.tr.kids.ToArray())
            {
                if (k.gameObject.activeSelf)
                {
                    DeactivateTree(k.gameObject);
                }
            }
        }

        internal static void ActivityChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (now && !was)
            {
                ActivateTree(g);
            }
            else if (was && !now && !g.IsPrefab)
            {
                DeactivateTree(g);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.awoken && !mb.destroyed && mb.go.activeInHierarchy && !Deferred(mb.go))
            {
                if (mb.enabled)
                {
                    Wake(mb);
                }
                else
                {
                    Disable(mb);
                }
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (!Object.Alive(src))
            {
                throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or Component.");
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, c.GetType(), typeof(Component), map);
                    ((Component)pair.Value).CopyFrom(c);
                }
            }
            if (parent != null)
            {
                root.tr.Link(parent);
            }
            if (place)
            {
                root.tr.position = position;
                root.tr.rotation = rotation;
            }
            else if (parent == null)
            {
                root.tr.position = src.tr.position;
                root.tr.rotation = src.tr.rotation;
            }
            ActivateTree(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag };
            g.SetActiveRaw(src.activeSelf);
            map[src] = g;
            foreach (Component c in src.comps.ToArray())
            {
                if (c.destroyed)
                {
                    continue;
                }
                if (c is Transform t)
                {
                    if (t is RectTransform)
                    {
                        ReplaceTransform(g);
                    }
                    g.tr.CopyFrom(t);
                    map[t] = g.tr;
                }
                else
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    Attach(g, copy);
                    map[c] = copy;
                }
            }
            foreach (Transform k in src.tr.kids.ToArray())
            {
                CloneTree(k.gameObject, map).tr.Link(g.tr);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Type type, Type stop, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Storable(f.FieldType))
                    {
                        f.SetValue(dst, Copy(f.GetValue(src), map));
                    }
                }
            }
        }

        /// <summary>Whether a field of this type is serialized (and so copied) by the engine.</summary>
        static bool Storable(Type t)
        {
            if (storable.TryGetValue(t, out bool known))
            {
                return known;
            }
            storable[t] = false;
            return storable[t] = t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsArray ? t.GetArrayRank() == 1 && Storable(t.GetElementType())
                : t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) && Storable(t.GetGenericArguments()[0])
                : (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                    && t.Assembly != typeof(object).Assembly);
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
            {
                return v;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out object m) ? m : o;
            }
            Type t = v.GetType();
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    r.SetValue(Copy(a.GetValue(i), map), i);
                }
                return r;
            }
            if (v is IList list)
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (object e in list)
                {
                    r.Add(Copy(e, map));
                }
                return r;
            }
            object copy = t.IsValueType ? v : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, t, typeof(object), map);
            return copy;
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (Object.Alive(target))
            {
                doomed.Add((target, Time.time + delay));
            }
        }

        static void DestroyNow(Object target)
        {
            if (!Object.Alive(target))
            {
                return;
            }
            // A Transform passed here matches none of the branches below and is left untouched
            // with no message. Unity refuses to destroy a Transform and logs an error.
            if (target is GameObject g)
            {
                if (g.activeInHierarchy && !g.IsPrefab)
                {
                    DeactivateTree(g);
                }
                var tree = g.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
                foreach (GameObject x in tree)
                {
                    foreach (Component c in x.comps.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                        {
                            Send(mb, "OnDestroy");
                        }
                    }
                }
                foreach (GameObject x in tree)
                {
                    x.destroyed = true;
                    x.comps.ForEach(c => c.destroyed = true);
                    StopRoutines(x);
                }
                g.tr.Link(null);
            }
            else if (target is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.awoken)
                    {
                        Send(mb, "OnDestroy");
                    }
                    routines.ForEach(r => r.done |= r.owner == (object)mb);
                }
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else if (!(target is Component))
            {
                target.destroyed = true;
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Coroutine { owner = owner, routine = routine };
            routines.Add(r);
            Advance(r);
            return r;
        }

        static void Advance(Coroutine r)
        {
            bool more;
            try
            {
                more = r.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                r.done = true;
                return;
            }
            object wait = r.routine.Current;
            if (wait is IEnumerator nested)
            {
                wait = StartCoroutine(r.owner, nested);
            }
            r.wait = wait;
            r.frame = frame;
            if (wait is WaitForSeconds s)
            {
                r.resumeAt = Time.time + s.seconds;
            }
        }

        static bool Ready(Coroutine r, bool endOfFrame)
        {
            if (r.wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || r.frame == frame)
            {
                return false;
            }
            switch (r.wait)
            {
                case WaitForSeconds _:
                    return Time.time >= r.resumeAt;
                case WaitUntil u:
                    return u.predicate();
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine c:
                    return c.done;
                default:
                    return true;
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine r in routines.ToArray())
            {
                if (r.done)
                {
                    continue;
                }
                if (!Object.Alive(r.owner) || !r.owner.go.activeInHierarchy)
                {
                    r.done = true;
                    continue;
                }
                bool ready;
                try
                {
                    ready = Ready(r, endOfFrame);
                }
                catch (Exception e)
                {
                    Report(e);
                    r.done = true;
                    continue;
                }
                if (ready)
                {
                    Advance(r);
                }
            }
            routines.RemoveAll(r => r.done);
        }

        static void StopRoutines(GameObject g)
        {
            foreach (Coroutine r in routines)
            {
                r.done |= r.owner.go == (object)g;
            }
        }

        // ---- scenes ----

        /// <summary>Asks for a scene to be loaded at the end of the frame, or of a later frame.</summary>
        internal static bool RequestScene(string name, int afterFrames = 0)
        {
            if (!builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            nextScene = name;
            sceneFrame = frame + afterFrames;
            return true;
        }

        internal static void LoadNow(string name)
        {
            var leaving = objects.Where(g => !g.destroyed && !g.IsPrefab && g.tr.parentTr == null && !g.keepOnLoad).ToArray();
            foreach (GameObject g in leaving.Where(g => g.activeInHierarchy))
            {
                DeactivateTree(g);
            }
            foreach (GameObject g in leaving)
            {
                DestroyNow(g);
            }
            scene = name;
            building = true;
            built.Clear();
            Guard(builders[name]);
            building = false;
            foreach (GameObject g in built.ToArray())
            {
                if (!g.destroyed && g.activeInHierarchy && !g.IsPrefab)
                {
                    Awaken(g);
                }
            }
            built.Clear();
            Cleanup();
        }

        // ---- the frame ----

        static void ForEach(string name)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.started && mb.enabled && LiveOn(mb) && mb.go.activeInHierarchy)
                {
                    var m = FindMethod(mb.GetType(), name);
                    if (m.method != null)
                    {
                        Call(mb, m, null);
                    }
                }
            }
        }

        static void RunStarts()
        {
            for (bool any = true; any && unstarted.Count > 0;)
            {
                any = false;
                foreach (MonoBehaviour mb in unstarted.ToArray())
                {
                    if (!mb.started && mb.enabled && LiveOn(mb) && mb.go.activeInHierarchy)
                    {
                        mb.started = any = true;
                        Send(mb, "Start");
                    }
                }
                unstarted.RemoveAll(mb => mb.started || mb.destroyed);
            }
        }

        static void RunInvokes()
        {
            foreach (var call in invokes.ToArray())
            {
                if (call.due <= Time.time)
                {
                    invokes.Remove(call);
                    var m = Object.Alive(call.owner) ? FindMethod(call.owner.GetType(), call.method) : default;
                    if (m.method != null)
                    {
                        Call(call.owner, m, null);
                    }
                    else if (Object.Alive(call.owner))
                    {
                        Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
                    }
                }
            }
        }

        internal static void Frame(float frameTime)
        {
            frame++;
            Time.BeginFrame(frameTime);
            RunStarts();
            fixedAccum += Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && fixedAccum >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.inFixed = true;
                RunStarts();
                ForEach("FixedUpdate");
                PhysicsStep(Time.fixedDeltaTime);
                Time.inFixed = false;
            }
            RunStarts();
            ForEach("Update");
            RunInvokes();
            RunRoutines(false);
            ForEach("LateUpdate");
            foreach (Component c in components.ToArray())
            {
                if (c is Animator a && a.enabled && LiveOn(a) && a.go.activeInHierarchy)
                {
                    a.Tick(Time.deltaTime);
                }
                else if (c is AudioSource s && LiveOn(s))
                {
                    s.Tick(Time.deltaTime);
                }
            }
            RunRoutines(true);
            foreach (var d in doomed.ToArray())
            {
                if (d.due <= Time.time)
                {
                    doomed.Remove(d);
                    DestroyNow(d.target);
                }
            }
            if (nextScene != null && frame >= sceneFrame)
            {
                string s = nextScene;
                nextScene = null;
                LoadNow(s);
                sceneOps.ForEach(op => op.done = true);
                sceneOps.Clear();
            }
            Cleanup();
        }

        static void Cleanup()
        {
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        // ---- physics ----

        struct Shape
        {
            internal Component c, body;
            internal Bounds b;
            internal bool trigger;
        }

        static void PhysicsStep(float dt)
        {
            var shapes3 = new List<Shape>();
            var shapes2 = new List<Shape>();
            foreach (Component c in components.ToArray())
            {
                if (!LiveOn(c) || !c.go.activeInHierarchy)
                {
                    continue;
                }
                if (c is Rigidbody rb && !rb.isKinematic)
                {
                    // Bodies move only by velocity times the step. This stub applies no gravity,
                    // drag or collision response. In Unity, a non-kinematic Rigidbody or
                    // Rigidbody2D falls under gravity and is pushed apart from what it hits.
                    rb.transform.position += rb.velocity * dt;
                }
                else if (c is Rigidbody2D rb2 && !rb2.isKinematic)
                {
                    rb2.transform.position += (Vector3)(rb2.velocity * dt);
                }
            }
            foreach (Component c in components.ToArray())
            {
                if (c is Collider col && col.enabled && LiveOn(c) && c.go.activeInHierarchy)
                {
                    shapes3.Add(new Shape { c = c, b = col.bounds, trigger = col.isTrigger, body = BodyOf(c, typeof(Rigidbody)) });
                }
                else if (c is Collider2D col2 && col2.enabled && LiveOn(c) && c.go.activeInHierarchy)
                {
                    Bounds b = col2.bounds;
                    b.center = new Vector3(b.center.x, b.center.y, 0f);
                    shapes2.Add(new Shape { c = c, b = b, trigger = col2.isTrigger, body = BodyOf(c, typeof(Rigidbody2D)) });
                }
            }
            var now = new List<(Component a, Component b, bool trigger)>();
            Overlaps(shapes3, now);
            Overlaps(shapes2, now);
            var before = new HashSet<(Component, Component)>(touching.Select(p => (p.a, p.b)));
            var after = new HashSet<(Component, Component)>(now.Select(p => (p.a, p.b)));
            foreach (var p in now)
            {
                string suffix = p.a is Collider2D ? "2D" : "";
                bool was = before.Contains((p.a, p.b));
                // Only triggers get stay and exit messages here, and only 3D solid contacts get
                // OnCollisionEnter. Unlike Unity, this stub never sends OnCollisionStay,
                // OnCollisionExit or any of the 2D collision messages.
                if (p.trigger)
                {
                    Pair(p.a, p.b, (was ? "OnTriggerStay" : "OnTriggerEnter") + suffix, false);
                }
                else if (!was && suffix == "")
                {
                    Pair(p.a, p.b, "OnCollisionEnter", true);
                }
            }
            foreach (var p in touching)
            {
                if (p.trigger && !after.Contains((p.a, p.b)))
                {
                    Pair(p.a, p.b, "OnTriggerExit" + (p.a is Collider2D ? "2D" : ""), false);
                }
            }
            touching = now;
        }

        internal static IEnumerable<Collider> Colliders3D() =>
            components.OfType<Collider>().ToArray().Where(c => c.enabled && LiveOn(c) && c.go.activeInHierarchy);

        /// <summary>The first body of that type on the object or above it.</summary>
        static Component BodyOf(Component c, Type type)
        {
            for (Transform t = c.transform; t != null; t = t.parentTr)
            {
                foreach (Component x in t.gameObject.comps)
                {
                    if (!x.destroyed && type.IsInstanceOfType(x))
                    {
                        return x;
                    }
                }
            }
            return null;
        }

        /// <summary>Sort and sweep along x; each pair comes out with the older collider first.</summary>
        static void Overlaps(List<Shape> shapes, List<(Component, Component, bool)> now)
        {
            shapes.Sort((p, q) => p.b.min.x != q.b.min.x ? p.b.min.x.CompareTo(q.b.min.x) : p.c.id.CompareTo(q.c.id));
            for (int i = 0; i < shapes.Count; i++)
            {
                Shape x = shapes[i];
                float reach = x.b.max.x;
                for (int j = i + 1; j < shapes.Count && shapes[j].b.min.x <= reach; j++)
                {
                    Shape y = shapes[j];
                    // Contacts are found from axis-aligned bounds alone, so two round colliders
                    // whose boxes overlap count as touching, while Unity tests the real collider
                    // shapes. A pair also counts here when neither side has a body. Unity sends
                    // trigger and collision messages only when at least one of the two has a
                    // Rigidbody or Rigidbody2D.
                    if (ReferenceEquals(x.c.go, y.c.go) || (x.body is not null && ReferenceEquals(x.body, y.body)) || !x.b.Intersects(y.b))
                    {
                        continue;
                    }
                    bool xFirst = x.c.id < y.c.id;
                    now.Add((xFirst ? x.c : y.c, xFirst ? y.c : x.c, x.trigger || y.trigger));
                }
            }
        }

        static void Pair(Component a, Component b, string message, bool collision)
        {
            // Enter, stay and collision go only to pairs of colliders that are still active: one
            // deactivated by an earlier message of this step gets and causes no more of them.
            bool exit = message.StartsWith("OnTriggerExit");
            if (exit || b.go.activeInHierarchy)
            {
                Tell(a, message, collision ? new Collision((Collider)b) : (object)b);
            }
            if (exit || a.go.activeInHierarchy)
            {
                Tell(b, message, collision ? new Collision((Collider)a) : (object)a);
            }
        }

        static void Tell(Component c, string message, object arg)
        {
            if (Object.Alive(c.go) && c.go.activeInHierarchy)
            {
                Deliver(c.go, message, arg);
                Component body = BodyOf(c, c is Collider ? typeof(Rigidbody) : typeof(Rigidbody2D));
                if (body != null && body.go != c.go && body.go.activeInHierarchy)
                {
                    Deliver(body.go, message, arg);
                }
            }
        }

        // ---- reset ----

        internal static void ResetAll()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.comps.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            components.Clear();
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
            builders.Clear();
            touching.Clear();
            sceneOps.Clear();
            built.Clear();
            unstarted.Clear();
            lock (exceptions)
            {
                exceptions.Clear();
            }
            lock (requests)
            {
                requests.Clear();
            }
            scene = "";
            nextScene = null;
            frame = 0;
            fixedAccum = 0;
            building = false;
            Time.ResetClock();
        }
    }
}
