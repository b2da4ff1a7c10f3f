// Stand-in for Unity's UI package (UnityEngine.UI), the event system's pointer handlers
// (UnityEngine.EventSystems) and UnityEvent (UnityEngine.Events): only what the scripts use.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";

        // There is no font here: each character counts as 10 units wide.
        public float preferredWidth => text.Length * 10f;
    }

    /// <summary>
    /// This Button handles no pointer input itself, unlike Unity's, which invokes onClick on a
    /// click.
    /// </summary>
    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class InputField : Behaviour
    {
        public string text = "";
        public Events.UnityEvent<string> onEndEdit = new Events.UnityEvent<string>();
    }

    /// <summary>
    /// This Mask clips nothing, unlike Unity's Mask.
    /// </summary>
    public class Mask : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;

        public void AddListener(Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        Action<T0> calls;

        public void AddListener(Action<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}
