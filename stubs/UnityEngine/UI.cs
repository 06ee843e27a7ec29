// Stand-in for the Unity engine (plain .NET): UnityEngine.Events, UnityEngine.EventSystems and the
// UnityEngine.UI components (they keep their state; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract partial class UnityEventBase { }

    /// <summary>Runtime listeners, called in the order they were added.</summary>
    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void RemoveListener(UnityAction call) => _listeners.Remove(call);
        public void RemoveAllListeners() => _listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction listener in _listeners.ToArray()) listener();
        }
    }

    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => _listeners.Remove(call);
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

    public partial interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public partial class BaseEventData
    {
        public bool used { get; private set; }
        public void Use() => used = true;
    }

    public partial class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public GameObject pointerPress { get; set; }
    }

    public abstract partial class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract partial class UIBehaviour : EventSystems.UIBehaviour { }

    public abstract partial class Graphic : UIBehaviour
    {
        private Color _color = Color.white;

        public virtual Color color { get => _color; set => _color = value; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract partial class MaskableGraphic : Graphic { }

    public partial class Image : MaskableGraphic
    {
        private Sprite _sprite;
        private float _fillAmount = 1f;

        public Sprite sprite { get => _sprite; set => _sprite = value; }
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
    }

    public partial class Text : MaskableGraphic
    {
        private string _text = "";

        public virtual string text { get => _text; set => _text = value; }
    }

    public partial class Selectable : UIBehaviour
    {
        private bool _interactable = true;

        public bool interactable { get => _interactable; set => _interactable = value; }
    }

    /// <summary>A click is onClick.Invoke() (a test may call it as a player's press).</summary>
    public partial class Button : Selectable
    {
        [Serializable]
        public partial class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => _onClick; set => _onClick = value; }
    }

    public partial class Slider : Selectable
    {
        [Serializable]
        public partial class SliderEvent : UnityEvent<float> { }

        private float _value;
        private float _minValue;
        private float _maxValue = 1f;
        private SliderEvent _onValueChanged = new SliderEvent();

        public float minValue { get => _minValue; set { _minValue = value; this.value = _value; } }
        public float maxValue { get => _maxValue; set { _maxValue = value; this.value = _value; } }
        public SliderEvent onValueChanged { get => _onValueChanged; set => _onValueChanged = value; }

        /// <summary>Clamped to [minValue, maxValue]; a change is reported to onValueChanged.</summary>
        public virtual float value
        {
            get => _value;
            set
            {
                float v = Mathf.Clamp(value, _minValue, _maxValue);
                if (v == _value) return;
                _value = v;
                _onValueChanged.Invoke(v);
            }
        }
    }

    public partial class ScrollRect : UIBehaviour
    {
        private Vector2 _normalizedPosition;

        public float verticalNormalizedPosition { get => _normalizedPosition.y; set => _normalizedPosition.y = value; }
        public float horizontalNormalizedPosition { get => _normalizedPosition.x; set => _normalizedPosition.x = value; }
        public Vector2 normalizedPosition { get => _normalizedPosition; set => _normalizedPosition = value; }
    }
}
