// Stand-in for the Unity engine (plain .NET): UnityEngine.Events, UnityEngine.EventSystems and the
// UnityEngine.UI components (they keep their state; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract partial class UnityEventBase { }

    /// <summary>Runtime listeners, called in the order they were added.</summary>
    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);
        public void RemoveAllListeners() => _listeners.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in _listeners.ToArray()) listener(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public partial interface IEventSystemHandler { }

    public partial interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public partial interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public partial class BaseEventData { }

    public partial class PointerEventData : BaseEventData { }

    public abstract partial class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public abstract partial class Graphic : UIBehaviour
    {
        private Color _color = Color.white;

        public virtual Color color { get => _color; set => _color = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract partial class MaskableGraphic : Graphic { }

    public partial class Image : MaskableGraphic
    {
        private Sprite _sprite;

        public Sprite sprite { get => _sprite; set => _sprite = value; }
    }

    public partial class Text : MaskableGraphic
    {
        private string _text = "";

        public virtual string text { get => _text; set => _text = value; }
    }

    public partial class Selectable : UIBehaviour { }

    public partial class Slider : Selectable
    {
        [Serializable]
        public partial class SliderEvent : UnityEvent<float> { }

        private float _value;
        private SliderEvent _onValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get => _onValueChanged; set => _onValueChanged = value; }

        /// <summary>Clamped to the default range [0, 1]; a change is reported to onValueChanged.</summary>
        public virtual float value
        {
            get => _value;
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == _value) return;
                _value = v;
                _onValueChanged.Invoke(v);
            }
        }
    }

    public partial class ScrollRect : UIBehaviour
    {
        /// <summary>
        /// Stores any value as given; Unity computes it from the content and viewport and moves the
        /// content when it is set.
        /// </summary>
        public float verticalNormalizedPosition { get; set; }
    }
}
