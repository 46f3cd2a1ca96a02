// Stand-in for UnityEngine.UI controls (Unity UI): Selectable, Button, InputField, Scrollbar, ScrollRect, without input routing or layout.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        // Like Unity: not interactable when a CanvasGroup on this object or a parent forbids it.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable) return false;
                    if (g.enabled && g.ignoreParentGroups) return true;
                }
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

        // Setting a different text raises onValueChanged, as Unity does.
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (m_Text == value) return;
                m_Text = value;
                m_OnValueChanged.Invoke(value);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] private float m_Value;
        [SerializeField] private float m_Size = 0.2f;

        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
        public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
    }

    // No drag or inertia here: the normalized position moves the content within the viewport, taking the
    // content as anchored and pivoted at its top-left as Unity's scroll views are set up.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public Scrollbar verticalScrollbar;

        RectTransform View { get { return viewport != null ? viewport : (RectTransform)transform; } }

        public float verticalNormalizedPosition
        {
            get
            {
                float hidden = content.rect.height - View.rect.height;
                if (hidden <= 0) return content.anchoredPosition.y > 0 ? 0f : 1f;
                return 1f - content.anchoredPosition.y / hidden;
            }
            set
            {
                float hidden = Mathf.Max(0f, content.rect.height - View.rect.height);
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1f - Mathf.Clamp01(value)) * hidden);
                if (verticalScrollbar != null) verticalScrollbar.value = Mathf.Clamp01(value);
            }
        }
    }
}
