// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent) and UnityEngine.UI (Text, Image,
// Button, Toggle, InputField, ScrollRect). Nothing is drawn; the driver reads and clicks them.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>A listener without arguments.</summary>
    public delegate void UnityAction();

    /// <summary>A listener with one argument.</summary>
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>An event whose listeners each run guarded (an exception is logged and kept).</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                Engine.Guard(() => call());
            }
        }
    }

    /// <summary>An event with one argument.</summary>
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                Engine.Guard(() => call(arg0));
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Base of the visible UI elements.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    /// <summary>A text label.</summary>
    public class Text : Graphic
    {
        public string text = "";
    }

    /// <summary>A picture.</summary>
    public class Image : Graphic
    {
        public Sprite sprite;
    }

    /// <summary>Base of the UI elements that take input.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>interactable, and no CanvasGroup above it forbids interaction.</summary>
        public bool IsInteractable()
        {
            foreach (CanvasGroup g in GetComponentsInParent<CanvasGroup>(true))
            {
                if (!g.interactable)
                {
                    return false;
                }
            }
            return interactable;
        }
    }

    /// <summary>A button.</summary>
    public class Button : Selectable
    {
        public UnityEvent onClick = new();
    }

    /// <summary>An on/off switch; changing isOn raises onValueChanged.</summary>
    public class Toggle : Selectable
    {
        [SerializeField]
        bool m_IsOn = true;

        public UnityEvent<bool> onValueChanged = new();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    /// <summary>A text field; changing text raises onValueChanged, the driver raises onEndEdit.</summary>
    public class InputField : Selectable
    {
        [SerializeField]
        string m_Text = "";

        public UnityEvent<string> onValueChanged = new();
        public UnityEvent<string> onEndEdit = new();

        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (m_Text != value)
                {
                    m_Text = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    /// <summary>A scrolling area.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
    }
}
