// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events and Canvas):
// components that keep their values and run their listeners; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        internal List<Delegate> m_calls = new List<Delegate>();

        /// <summary>
        /// A copy for an instantiated object: listeners on objects inside the copied tree call the copies.
        /// </summary>
        internal UnityEventBase Copy(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.m_calls = m_calls.Select(d => d.Target != null && map.TryGetValue(d.Target, out object target)
                ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(Action call) => m_calls.Add(call);
        public void RemoveListener(Action call) => m_calls.Remove(call);
        public void Invoke() => m_calls.Cast<Action>().ToList().ForEach(c => c());
    }

    public class UnityEvent<T> : UnityEventBase
    {
        public void AddListener(Action<T> call) => m_calls.Add(call);
        public void RemoveListener(Action<T> call) => m_calls.Remove(call);
        public void Invoke(T value) => m_calls.Cast<Action<T>>().ToList().ForEach(c => c(value));
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
        public Vector2 scrollDelta;
    }

    public interface IEventSystemHandler
    {
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IScrollHandler : IEventSystemHandler
    {
        void OnScroll(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : Events.UnityEvent<bool>
        {
        }

        private bool m_isOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>
        /// A change runs the listeners.
        /// </summary>
        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn != value)
                {
                    m_isOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : Events.UnityEvent<float>
        {
        }

        private float m_value;

        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>
        /// Kept within minValue and maxValue; a change runs the listeners.
        /// </summary>
        public float value
        {
            get { return m_value; }
            set
            {
                float v = Mathf.Clamp(wholeNumbers ? MathF.Round(value) : value, minValue, maxValue);
                if (m_value != v)
                {
                    m_value = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }

    /// <summary>
    /// Drags and scrolls move its content.
    /// </summary>
    public class ScrollRect : Behaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;

        public void OnBeginDrag(PointerEventData eventData)
        {
        }

        public void OnDrag(PointerEventData eventData)
        {
            Move(eventData.delta);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
        }

        public void OnScroll(PointerEventData data)
        {
            Move(new Vector2(0, -data.scrollDelta.y));
        }

        private void Move(Vector2 delta)
        {
            // Content moves by the raw delta with no bounds, elastic pull-back, inertia or
            // scrollSensitivity, all of which Unity's ScrollRect applies.
            content.localPosition += new Vector3(horizontal ? delta.x : 0, vertical ? delta.y : 0, 0);
        }
    }
}
