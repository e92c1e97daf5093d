// Stand-in for the Unity engine: Camera (orthographic), renderers, Material, Sprite, ParticleSystem,
// Gizmos (recorded for the driver), Canvas and CanvasGroup. Nothing is drawn.
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>An orthographic camera looking along its forward axis.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first active, enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.components.ToArray())
                {
                    if (c is Camera cam && cam.enabled && Engine.LiveOn(cam) && cam.gameObject.activeInHierarchy && cam.tag == "MainCamera")
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            var local = new Vector3((p.x - 0.5f) * 2f * orthographicSize * aspect, (p.y - 0.5f) * 2f * orthographicSize, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
        }

        /// <summary>A ray from the screen point (in pixels) on the near plane along the camera's forward.</summary>
        public Ray ScreenPointToRay(Vector3 pos) =>
            new Ray(ViewportToWorldPoint(new Vector3(pos.x / Screen.width, pos.y / Screen.height, nearClipPlane)), transform.forward);

        internal Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    /// <summary>A material with a colour.</summary>
    public sealed class Material : Object
    {
        public Color color = Color.white;

        public Material()
        {
            name = "Default-Material";
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    /// <summary>A picture (a blank placeholder here, known by its name).</summary>
    public sealed class Sprite : Object
    {
    }

    /// <summary>Base of the renderers; material gives this renderer its own Material.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;

        [SerializeField]
        Material m_Shared;
        Material own;

        public Material sharedMaterial
        {
            get => m_Shared;
            set
            {
                m_Shared = value;
                own = null;
            }
        }

        public Material material
        {
            get
            {
                if (own == null)
                {
                    own = m_Shared != null ? new Material(m_Shared) : new Material();
                    own.name += " (Instance)";
                    m_Shared = own;
                }
                return own;
            }
            set => m_Shared = own = value;
        }
    }

    /// <summary>Renders a mesh.</summary>
    public sealed class MeshRenderer : Renderer
    {
    }

    /// <summary>A particle effect (nothing is emitted).</summary>
    public sealed class ParticleSystem : Component
    {
    }

    /// <summary>Editor drawing, recorded in Host.GizmoShapes.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) => Host.GizmoShapes.Add(new GizmoShape("line", from, to, color));

        public static void DrawWireCube(Vector3 center, Vector3 size) => Host.GizmoShapes.Add(new GizmoShape("wirecube", center, size, color));
    }

    /// <summary>The root of a UI.</summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
    }

    /// <summary>Fades and locks a part of the UI.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}
