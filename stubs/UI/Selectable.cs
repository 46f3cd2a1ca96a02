// Stand-in for UnityEngine.UI controls (Unity UI): Selectable, Button, InputField, Scrollbar, ScrollRect, without input routing or layout.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
    }

    public class Scrollbar : Selectable
    {
        public float size = 0.2f;
    }

    // No drag or inertia here: the normalized position moves the content within the view, taking the
    // content as anchored and pivoted at its top-left as Unity's scroll views are set up.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;

        public float verticalNormalizedPosition
        {
            get
            {
                float hidden = content.rect.height - ((RectTransform)transform).rect.height;
                if (hidden <= 0)
                    return content.anchoredPosition.y > 0 ? 0f : 1f;
                return 1f - content.anchoredPosition.y / hidden;
            }
            set
            {
                float hidden = Mathf.Max(0f, content.rect.height - ((RectTransform)transform).rect.height);
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1f - Mathf.Clamp01(value)) * hidden);
            }
        }
    }
}
