// Stand-in for the Unity engine: UnityEngine.Object (Unity's null rule, Instantiate, Destroy,
// DontDestroyOnLoad, FindObjectOfType) and the attributes the scripts use.
using System;

namespace UnityEngine
{
    /// <summary>Base of all engine objects; a destroyed object compares equal to null.</summary>
    public class Object
    {
        internal bool destroyed;
        internal readonly int id = Engine.NextId();
        string objectName = "";

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        internal static bool Alive(Object o) => o is not null && !o.destroyed;

        public static implicit operator bool(Object o) => Alive(o);

        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            return la && lb ? ReferenceEquals(a, b) : la == lb;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && !Alive(this);

        public override int GetHashCode() => id;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Engine.Clone(original, false, default, default, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Clone(original, true, position, rotation, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
            Engine.Clone(original, true, position, rotation, parent);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Instantiate((Object)original, position, rotation, parent);

        /// <summary>Destroys the object at the end of the frame (or after t seconds of scaled time).</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (Alive(g))
            {
                g.transform.Root().gameObject.keepOnLoad = true;
            }
        }

        /// <summary>The first live component of type T on an active object.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in Engine.components.ToArray())
            {
                if (c is T t && Engine.LiveOn(c) && c.gameObject.activeInHierarchy)
                {
                    return t;
                }
            }
            return null;
        }
    }

    /// <summary>Marks a non-public field as copied by Instantiate.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>AddComponent adds the named components first.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;

        public RequireComponent(Type requiredComponent) => types = new[] { requiredComponent };

        public RequireComponent(Type requiredComponent, Type requiredComponent2) =>
            types = new[] { requiredComponent, requiredComponent2 };
    }

    /// <summary>Inspector range of a number field (no effect here).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    /// <summary>Runs the script in the editor too (no effect here).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
