// Stand-in for the game engine's UI: events, pointer handlers and the UI components (Text, Image,
// Button, Scrollbar, ScrollRect) as plain state. Engine.Click sends the pointer events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (var l in listeners.ToArray()) Engine.Guard(() => l());
        }
        internal UnityEvent Copy()
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            copy.listeners.AddRange(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        /// <summary>
        /// Unity's Graphic requires a RectTransform, so it always has one; here one is added on
        /// first read if missing.
        /// </summary>
        public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public class ButtonClickedEvent : Events.UnityEvent { }
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// Unity clamps size to 0..1; this field takes any value.
        /// </summary>
        public float size = 1f;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        [NonSerialized] public Vector2 velocity;
        public void StopMovement() => velocity = Vector2.zero;
    }
}
