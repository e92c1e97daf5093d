// Stand-in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An object in the scene: a name, a tag, an active flag, a Transform and components.</summary>
    public sealed class GameObject : Object
    {
        internal Transform tr;
        internal readonly List<Component> comps = new();
        internal bool prefabRoot, keepOnLoad;
        bool active = true;

        public GameObject(string name) : this(name, Type.EmptyTypes)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            base.name = name;
            Engine.Register(this);
            tr = new Transform();
            Engine.Attach(this, tr);
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        /// <summary>The object's Transform; a destroyed object throws, as Unity's missing reference does.</summary>
        public Transform transform => destroyed ? throw new NullReferenceException($"The object {name} has been destroyed.") : tr;

        public string tag { get; set; } = "Untagged";

        public bool activeSelf => active;

        public bool activeInHierarchy => !destroyed && active && (tr.parentTr == null || tr.parentTr.gameObject.activeInHierarchy);

        internal bool IsPrefab => prefabRoot || (tr.parentTr != null && tr.parentTr.gameObject.IsPrefab);

        internal void SetActiveRaw(bool value) => active = value;

        public void SetActive(bool value)
        {
            if (value == active || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            Engine.ActivityChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

        public T GetComponent<T>() => GetComponent(typeof(T)) is T t ? t : default;

        public Component GetComponent(Type type) => First(type, 0, true);

        public Component GetComponent(string type) => comps.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);

        public T[] GetComponents<T>() => All<T>(0, true);

        public T GetComponentInChildren<T>(bool includeInactive = false) => First(typeof(T), 1, includeInactive) is T t ? t : default;

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => All<T>(1, includeInactive);

        public T GetComponentInParent<T>(bool includeInactive = false) => First(typeof(T), 2, includeInactive) is T t ? t : default;

        public T[] GetComponentsInParent<T>(bool includeInactive = false) => All<T>(2, includeInactive);

        internal Component First(Type type, int mode, bool includeInactive)
        {
            var found = new List<Component>(1);
            Collect(type, mode, includeInactive, found, true);
            return found.Count > 0 ? found[0] : null;
        }

        T[] All<T>(int mode, bool includeInactive)
        {
            var found = new List<Component>();
            Collect(typeof(T), mode, includeInactive, found, false);
            return found.Cast<T>().ToArray();
        }

        /// <summary>mode 0: this object; 1: it and its children depth first; 2: it and its parents.</summary>
        void Collect(Type type, int mode, bool includeInactive, List<Component> found, bool first)
        {
            if (mode == 1)
            {
                Down(this, type, includeInactive, found, first);
                return;
            }
            for (GameObject g = this; g != null; g = mode == 0 ? null : g.tr.parentTr?.gameObject)
            {
                if ((mode == 0 || includeInactive || g.activeInHierarchy) && Take(g, type, found, first))
                {
                    return;
                }
            }
        }

        static bool Down(GameObject g, Type type, bool includeInactive, List<Component> found, bool first)
        {
            if (!includeInactive && !g.activeInHierarchy)
            {
                return false;
            }
            if (Take(g, type, found, first))
            {
                return true;
            }
            foreach (Transform k in g.tr.kids)
            {
                if (Down(k.gameObject, type, includeInactive, found, first))
                {
                    return true;
                }
            }
            return false;
        }

        static bool Take(GameObject g, Type type, List<Component> found, bool first)
        {
            foreach (Component c in g.comps)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    found.Add(c);
                    if (first)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null);

        public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, value);

        /// <summary>
        /// A name with a '/' is matched here against whole object names only, unlike Unity, which
        /// treats such a name as a path and walks the hierarchy to find it.
        /// </summary>
        public static GameObject Find(string name) => Engine.Searchable().FirstOrDefault(g => g.name == name);

        /// <summary>
        /// This stub has no list of defined tags, so a tag that no object carries simply gives null
        /// here (and an empty array from FindGameObjectsWithTag). Unity instead throws when the tag
        /// is not defined in its tag settings.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Searchable().FirstOrDefault(g => g.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Searchable().Where(g => g.tag == tag).ToArray();
    }

    /// <summary>Base of everything attached to a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;

        public Transform transform => go?.tr;

        public string tag
        {
            get => go.tag;
            set => go.tag = value;
        }

        public override string name
        {
            get => go != null ? go.name : base.name;
            set
            {
                if (go != null)
                {
                    go.name = value;
                }
            }
        }

        public T GetComponent<T>() => go.GetComponent<T>();

        public Component GetComponent(Type type) => go.GetComponent(type);

        public Component GetComponent(string type) => go.GetComponent(type);

        public T[] GetComponents<T>() => go.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);

        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);

        /// <summary>Engine state that Instantiate copies besides the serialized fields.</summary>
        internal virtual void CopyFrom(Component source)
        {
        }
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    Engine.EnabledChanged(this);
                }
            }
        }
    }

    /// <summary>Base of the game's scripts; lifecycle methods are found by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            if (m.method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Engine.Call(this, m, null) is IEnumerator e ? StartCoroutine(e) : null;
        }

        /// <summary>Calls the named method after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public static void print(object message) => Debug.Log(message);
    }
}
