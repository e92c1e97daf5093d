// Stand-in for the Unity engine: the driver for the host program and the tests (not part of Unity).
// It registers scene builders, steps frames, marks prefabs, plays the mouse and resets everything.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    /// <summary>A gizmo drawn by OnDrawGizmos: "line" (A to B) or "wirecube" (center A, size B).</summary>
    public readonly record struct GizmoShape(string Kind, Vector3 A, Vector3 B, Color Color);

    /// <summary>Drives the stand-in engine: scenes, frames, mouse, prefabs and what the game asked for.</summary>
    public static class Host
    {
        static GameObject pressed;

        /// <summary>Seconds of simulated time per frame.</summary>
        public static float FrameTime = 1f / 60f;

        public static bool QuitRequested { get; internal set; }

        public static List<string> OpenedUrls { get; } = new List<string>();

        /// <summary>Exceptions thrown by script methods (also written to Player.log).</summary>
        public static List<Exception> Exceptions => Engine.exceptions;

        public static List<GizmoShape> GizmoShapes { get; } = new List<GizmoShape>();

        public static NetworkReachability Reachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static Vector3 MousePosition
        {
            get => Input.mousePosition;
            set => Input.mousePosition = value;
        }

        /// <summary>All live objects that are not prefabs, in creation order.</summary>
        public static IEnumerable<GameObject> Objects => Engine.objects.Where(g => !g.destroyed && !g.IsPrefab).ToArray();

        /// <summary>Destroys everything without callbacks and puts every engine setting back to its start.</summary>
        public static void Reset()
        {
            Engine.ResetAll();
            QuitRequested = false;
            OpenedUrls.Clear();
            GizmoShapes.Clear();
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Input.mousePosition = Vector3.zero;
            pressed = null;
            Random.InitState(Random.DefaultSeed);
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Gizmos.color = Color.white;
            PlayerPrefs.Reload();
            Debug.Close();
        }

        /// <summary>Registers the builder that creates a scene's objects; their Awake runs after it returns.</summary>
        public static void RegisterScene(string name, Action builder) => Engine.builders[name] = builder;

        /// <summary>Loads the first scene and steps one frame.</summary>
        public static void Start(string firstScene)
        {
            if (!Engine.builders.ContainsKey(firstScene))
            {
                throw new ArgumentException("No scene registered as " + firstScene);
            }
            Engine.LoadNow(firstScene);
            Step();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame(FrameTime);
            }
        }

        /// <summary>Steps frames until that many seconds of unscaled time have passed.</summary>
        public static void Run(float seconds) => Step((int)Math.Ceiling(seconds / FrameTime - 1e-4));

        /// <summary>Makes an object a template: no lifecycle, found by no search, kept over scene loads.</summary>
        public static void MarkPrefab(GameObject go) => go.prefabRoot = true;

        /// <summary>Puts the mouse on the object (seen by Camera.main) and sends it OnMouseDown.</summary>
        public static void Press(GameObject go)
        {
            Camera cam = Camera.main;
            if (cam != null && go.GetComponent<RectTransform>() == null)
            {
                MousePosition = cam.WorldToScreenPoint(go.transform.position);
            }
            pressed = go;
            if (go.activeInHierarchy)
            {
                Engine.Deliver(go, "OnMouseDown", null);
            }
        }

        /// <summary>Sends OnMouseUp to the object that got the press, wherever the release is.</summary>
        public static void Release(GameObject over = null)
        {
            GameObject go = pressed;
            pressed = null;
            if (go != null && go.activeInHierarchy)
            {
                Engine.Deliver(go, "OnMouseUp", null);
            }
        }

        /// <summary>Clicks an active, interactable Button (onClick) or Toggle (flips isOn); false if nothing took it.</summary>
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            if (go.GetComponent<Button>() is Button b && b.enabled && b.IsInteractable())
            {
                b.onClick.Invoke();
                return true;
            }
            if (go.GetComponent<Toggle>() is Toggle t && t.enabled && t.IsInteractable())
            {
                t.isOn = !t.isOn;
                return true;
            }
            return false;
        }

        /// <summary>Gives a state of this animator (and its clones) a clip length and an event method sent at its end.</summary>
        public static void SetClip(Animator animator, string state, float length, string eventMethod) =>
            animator.clips[state] = (length, eventMethod);

        /// <summary>The state that the animator plays now.</summary>
        public static string State(Animator animator) => animator.state;

        /// <summary>How long, in seconds, the animator has played its state.</summary>
        public static float StateTime(Animator animator) => animator.stateTime;

        /// <summary>Blocks until every web request sent so far has its answer; false on timeout.</summary>
        public static bool WaitForRequests(int timeoutMs = 10000)
        {
            Task[] open;
            lock (Engine.requests)
            {
                Engine.requests.RemoveAll(t => t.IsCompleted);
                open = Engine.requests.ToArray();
            }
            return Task.WaitAll(open, timeoutMs);
        }

        /// <summary>Clears GizmoShapes and calls OnDrawGizmos and OnDrawGizmosSelected on the live scripts.</summary>
        public static void DrawGizmos()
        {
            GizmoShapes.Clear();
            foreach (GameObject g in Objects.Where(g => g.activeInHierarchy))
            {
                Engine.Deliver(g, "OnDrawGizmos", null);
                Engine.Deliver(g, "OnDrawGizmosSelected", null);
            }
        }
    }
}
