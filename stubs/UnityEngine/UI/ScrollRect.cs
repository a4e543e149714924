// Stand-in for Unity's UnityEngine.UI.ScrollRect (not Unity): scroll position of a content rect inside a viewport.
// The normalized positions are computed from the content's and viewport's rects (anchors taken as anchorMin).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        /// <summary>
        /// Only stored: this stub handles no wheel or drag events, while Unity's ScrollRect scrolls
        /// by them.
        /// </summary>
        [SerializeField] float m_ScrollSensitivity = 1f;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public float scrollSensitivity { get { return m_ScrollSensitivity; } set { m_ScrollSensitivity = value; } }

        RectTransform View => m_Viewport != null ? m_Viewport : transform as RectTransform;

        // Content edge (bottom for axis 1, left for axis 0) relative to the viewport's same edge, and both sizes.
        bool Measure(int axis, out float contentMin, out float contentSize, out float viewSize)
        {
            contentMin = contentSize = viewSize = 0;
            var view = View;
            if (m_Content == null || view == null) return false;
            viewSize = axis == 0 ? view.rect.width : view.rect.height;
            contentSize = axis == 0 ? m_Content.rect.width : m_Content.rect.height;
            float anchor = axis == 0 ? m_Content.anchorMin.x : m_Content.anchorMin.y;
            float pos = axis == 0 ? m_Content.anchoredPosition.x : m_Content.anchoredPosition.y;
            float pivot = axis == 0 ? m_Content.pivot.x : m_Content.pivot.y;
            contentMin = anchor * viewSize + pos - pivot * contentSize;
            return true;
        }

        float GetNormalized(int axis)
        {
            if (!Measure(axis, out float cMin, out float cSize, out float vSize)) return 0;
            if (cSize <= vSize) return 0 > cMin ? 1 : 0;
            return -cMin / (cSize - vSize);
        }

        void SetNormalized(int axis, float value)
        {
            if (!Measure(axis, out float cMin, out float cSize, out float vSize)) return;
            float hidden = cSize - vSize;
            if (m_MovementType != MovementType.Unrestricted)
            {
                value = Mathf.Clamp01(value);
                if (hidden < 0) value = axis == 1 ? 1 : 0; // short content stays at the top / left
            }
            float newMin = -value * hidden;
            var p = m_Content.anchoredPosition;
            if (axis == 0) p = new Vector2(p.x + newMin - cMin, p.y);
            else p = new Vector2(p.x, p.y + newMin - cMin);
            m_Content.anchoredPosition = p;
        }

        /// <summary>
        /// Vertical only; Unity's ScrollRect also has horizontalNormalizedPosition and
        /// normalizedPosition.
        /// </summary>
        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(1, value); } }
    }
}
