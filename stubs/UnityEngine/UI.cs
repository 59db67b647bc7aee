// Stand-in for UnityEngine.UI (uGUI) and the UI parts of UnityEngine (CanvasGroup): the components
// keep the state the scripts set and read back (text, sprite, fill, colour, toggle, slider and
// scroll values, layout sizes, group alpha); nothing is drawn or laid out. Button and Toggle take a
// click through OnPointerClick (IPointerClickHandler), so the host can press them; their events call
// listeners through PlayerLoop.Guard.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        float alpha0 = 1;
        public float alpha { get { return alpha0; } set { alpha0 = Mathf.Clamp01(value); } }
    }
}

namespace UnityEngine.UI
{
    public struct UIVertex { }

    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        // Nothing is drawn, so nothing is ever dirty; a subclass may override these.
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        // The old mesh hook: a subclass fills the vertex list; nothing here draws it.
        protected virtual void OnFillVBO(List<UIVertex> vbo) { }
    }

    public class Image : Graphic
    {
        Sprite m_Sprite;
        float m_FillAmount = 1;

        public Sprite sprite { get { return m_Sprite; } set { if (m_Sprite == value) return; m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : Graphic { }

    public class Text : Graphic
    {
        string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Selectable : UIBehaviour
    {
        Image m_Image;

        // As a new button is made, its image is the Image beside it (on a placeholder, one is made).
        public Image image { get { return m_Image ?? (m_Image = GetComponent<Image>()); } }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        // A click on an active button invokes onClick.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive()) return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        // Setting a different value fires onValueChanged; setting the same one does nothing.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        // A click on an active toggle flips it.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive()) return;
            isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        float m_Value;

        // Clamped to the default range [0, 1].
        public virtual float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }

    public class InputField : Selectable { }

    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        RectTransform m_Content;
        public bool horizontal = true;
        public bool vertical = true;
        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        bool seen;
        Vector3 lastContentPosition;
        Vector2 lastContentSize;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }

        // The content's and the view's extent along an axis, in the view's local space.
        bool Bounds(int axis, out float contentMin, out float contentSize, out float viewMin, out float viewSize)
        {
            contentMin = contentSize = viewMin = viewSize = 0;
            RectTransform view = transform as RectTransform;
            if (m_Content == null || view == null) return false;
            Rect vr = view.rect, cr = m_Content.rect;
            Vector3 a = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(cr.x, cr.y, 0)));
            Vector3 b = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(cr.x + cr.width, cr.y + cr.height, 0)));
            float a1 = axis == 0 ? a.x : a.y, b1 = axis == 0 ? b.x : b.y;
            contentMin = Math.Min(a1, b1);
            contentSize = Math.Abs(b1 - a1);
            viewMin = axis == 0 ? vr.x : vr.y;
            viewSize = axis == 0 ? vr.width : vr.height;
            return true;
        }

        // As in Unity: 0 when the content's left (bottom) edge is at the view's, 1 when its right
        // (top) edge is; content no larger than the view gives 0 or 1.
        float GetNormalized(int axis)
        {
            if (!Bounds(axis, out float cMin, out float cSize, out float vMin, out float vSize)) return 0;
            if (cSize <= vSize + 1e-4f) return vMin > cMin ? 1 : 0;
            return (vMin - cMin) / (cSize - vSize);
        }

        // Like Unity, reports a moved or resized content once a frame through onValueChanged.
        void LateUpdate()
        {
            if (m_Content == null) return;
            Vector3 p = m_Content.localPosition;
            Vector2 s = m_Content.sizeDelta;
            if (seen && p == lastContentPosition && s == lastContentSize) return;
            seen = true;
            lastContentPosition = p;
            lastContentSize = s;
            onValueChanged.Invoke(new Vector2(GetNormalized(0), GetNormalized(1)));
        }
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing = Vector2.zero;
    }
}
