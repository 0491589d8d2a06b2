// Stand-in of Unity's UI (not Unity itself): the UI components hold what is set; a Button's onClick
// runs its listeners when the host taps it, and a Toggle or Slider runs its onValueChanged when its
// value changes. There are no UI raycasts, so the pointer is never over a UI object.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>The listeners of an event. The host's scene wires its calls with AddListener, so
    /// they stand for the scene file's persistent calls as well.</summary>
    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> _listeners = new List<Delegate>();

        public int GetPersistentEventCount() { return _listeners.Count; }

        public Object GetPersistentTarget(int index) { return _listeners[index].Target as Object; }

        public string GetPersistentMethodName(int index) { return _listeners[index].Method.Name; }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { _listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { _listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        public bool IsPointerOverGameObject() { return false; }

        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
        public bool resizeTextForBestFit;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool _isOn;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public bool isOn
        {
            get { return _isOn; }
            set { if (_isOn != value) onValueChanged.Invoke(_isOn = value); }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float _value;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        public float value
        {
            get { return _value; }
            set { if (_value != value) onValueChanged.Invoke(_value = value); }
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight;
    }
}
