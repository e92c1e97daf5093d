// Stand-in for the Unity engine: Transform (hierarchy, local and world placement) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation and scale of an object, and its place in the hierarchy.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> kids = new();

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentTr == null ? localPosition : parentTr.TransformPoint(localPosition);
            set => localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTr == null ? localRotation : parentTr.rotation * localRotation;
            set => localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// Multiplies the scales axis by axis and ignores rotation; Unity derives lossyScale from
        /// the world matrix, so the two differ once a rotated object sits under a parent with
        /// non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => parentTr == null ? localScale : Vector3.Scale(parentTr.lossyScale, localScale);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 right => rotation * Vector3.right;

        public Vector3 up => rotation * Vector3.up;

        public Transform parent
        {
            get => parentTr;
            set => SetParent(value, true);
        }

        public int childCount => kids.Count;

        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

        internal Transform Root() => parentTr == null ? this : parentTr.Root();

        internal bool IsChildOf(Transform t) => this == t || (parentTr != null && parentTr.IsChildOf(t));

        /// <summary>Finds a child by name, or by a path of names split by '/'.</summary>
        public Transform Find(string n)
        {
            Transform at = this;
            foreach (string part in n.Split('/'))
            {
                at = at.kids.Find(k => k.name == part);
                if (at == null)
                {
                    return null;
                }
            }
            return at;
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (p == parentTr || (p != null && p.IsChildOf(this)))
            {
                return;
            }
            bool was = gameObject.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Link(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Engine.ActivityChanged(gameObject, was);
        }

        internal void Link(Transform p)
        {
            parentTr?.kids.Remove(this);
            parentTr = p;
            p?.kids.Add(this);
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTr == null ? local : parentTr.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = parentTr == null ? p : parentTr.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (local - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        /// <summary>Rotates about the object's own axes by Euler angles in degrees.</summary>
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(d, Vector3.up);
            }
        }

        internal override void CopyFrom(Component source)
        {
            var s = (Transform)source;
            localPosition = s.localPosition;
            localRotation = s.localRotation;
            localScale = s.localScale;
        }
    }

    /// <summary>The Transform of a UI object, with a size.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            if (source is RectTransform r)
            {
                sizeDelta = r.sizeDelta;
            }
        }
    }
}
