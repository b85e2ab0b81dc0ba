// Stands in for Unity UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the components keep
// their state (text, sprite, colour, value), events run their listeners in order, toggle groups keep one on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> calls = new List<PersistentCall>();

        /// <summary>Scene wiring (what the editor stores): target.methodName(argument), or (event value) when no argument.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            calls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        protected void InvokePersistent(object value, bool hasValue)
        {
            foreach (var call in calls.ToArray())
            {
                if (call.target == null) continue;
                int args = call.argument != null || hasValue ? 1 : 0;
                var method = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == call.methodName && m.GetParameters().Length == args
                        && (args == 0 || m.GetParameters()[0].ParameterType.IsInstanceOfType(call.argument ?? value)));
                if (method == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                Player.Guard(() => method.Invoke(call.target, args == 0 ? null : new[] { call.argument ?? value }));
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void Invoke() { InvokePersistent(null, false); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) { InvokePersistent(arg0, true); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public int pixelDragThreshold = 10;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); }
        }

        /// <summary>
        /// Sets the alpha at once and ignores duration and ignoreTimeScale, whereas Unity fades the
        /// alpha over the duration.
        /// </summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = string.Empty;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
        public Font font;
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        [SerializeField] Sprite m_OverrideSprite;
        public Sprite overrideSprite { get { return m_OverrideSprite ?? sprite; } set { m_OverrideSprite = value; } }
        /// <summary>
        /// Does nothing in this stub, whereas Unity's Image resizes its RectTransform to the
        /// sprite's size.
        /// </summary>
        public override void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;

        public ToggleGroup group
        {
            get { return m_Group; }
            set { m_Group = value; }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            // A toggle in a group can be switched off here even when it is the last one on,
            // because this ToggleGroup has no allowSwitchOff. Unity's default group keeps one
            // toggle on.
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && m_Group != null) m_Group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (var root in Player.roots.ToArray())
                foreach (var other in root.GetComponentsInChildren<Toggle>(true))
                    if (other != toggle && other.group == this && other.isOn) other.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;
        public virtual float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class ScrollRect : UIBehaviour
    {
        /// <summary>
        /// A plain field in this stub that is not tied to any content, whereas Unity's ScrollRect
        /// computes it from the content and viewport bounds.
        /// </summary>
        public float verticalNormalizedPosition = 1f;
    }

    public class LayoutElement : UIBehaviour
    {
        public virtual float preferredWidth { get; set; }
        public virtual float preferredHeight { get; set; }
    }
}
