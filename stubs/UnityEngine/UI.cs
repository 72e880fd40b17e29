// Stand-in for the Unity engine's UI: texts, images, sliders, buttons, canvas groups, their events,
// and the pointer handlers that the host's taps reach. EventTrigger is reduced to pointer down and up.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    namespace Events
    {
        public delegate void UnityAction();
        public delegate void UnityAction<T0>(T0 arg0);

        public abstract class UnityEventBase { }

        public class UnityEvent : UnityEventBase
        {
            private readonly List<UnityAction> _calls = new List<UnityAction>();
            public void AddListener(UnityAction call) { _calls.Add(call); }

            /// <summary>
            /// Calls only listeners added in code; Unity also calls the ones saved with the scene.
            /// </summary>
            public void Invoke()
            {
                foreach (var call in _calls.ToArray()) call();
            }
        }

        public class UnityEvent<T0> : UnityEventBase
        {
            private readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();
            public void AddListener(UnityAction<T0> call) { _calls.Add(call); }

            public void Invoke(T0 arg0)
            {
                foreach (var call in _calls.ToArray()) call(arg0);
            }
        }
    }

    namespace EventSystems
    {
        public interface IEventSystemHandler { }

        public interface IPointerDownHandler : IEventSystemHandler
        {
            void OnPointerDown(PointerEventData eventData);
        }

        public interface IPointerUpHandler : IEventSystemHandler
        {
            void OnPointerUp(PointerEventData eventData);
        }

        public class PointerEventData { }

        public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
        {
            public Events.UnityEvent pointerDown = new Events.UnityEvent();
            public Events.UnityEvent pointerUp = new Events.UnityEvent();
            public void OnPointerDown(PointerEventData eventData) { pointerDown.Invoke(); }
            public void OnPointerUp(PointerEventData eventData) { pointerUp.Invoke(); }
        }
    }

    namespace UI
    {
        public class Text : Behaviour
        {
            public string text = "";
        }

        public class Image : Behaviour
        {
            public enum Type
            {
                Simple,
                Filled
            }

            public Type type;
            public Sprite sprite;
            private float _fillAmount = 1f;
            public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
        }

        public class Slider : Behaviour
        {
            public class SliderEvent : Events.UnityEvent<float> { }

            public SliderEvent onValueChanged = new SliderEvent();
            private float _value;

            public float value
            {
                get { return _value; }
                set
                {
                    // Clamps to 0..1, where Unity clamps to the slider's own minimum and maximum.
                    value = Mathf.Clamp01(value);
                    if (value == _value) return;
                    _value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public class Button : Behaviour
        {
            public class ButtonClickedEvent : Events.UnityEvent { }

            public ButtonClickedEvent onClick = new ButtonClickedEvent();
        }
    }
}
