// Stand-in for the Unity engine's UI components (UnityEngine.UI): they hold their state for the
// scripts and the host; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField]
        Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class Text : Graphic
    {
        [SerializeField]
        string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class Button : Behaviour
    {
        [SerializeField]
        UnityEvent m_OnClick = new UnityEvent();

        public UnityEvent onClick
        {
            get { return m_OnClick; }
        }
    }

    public class LayoutElement : Behaviour
    {
        /// <summary>
        /// Both start at 0 here, while Unity's LayoutElement starts them at -1, meaning not set.
        /// </summary>
        public float preferredWidth;
        public float preferredHeight;
    }

    public class ScrollRect : Behaviour
    {
        [SerializeField]
        float m_HorizontalNormalizedPosition;

        /// <summary>
        /// Kept within 0..1.
        /// </summary>
        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalNormalizedPosition; }
            set { m_HorizontalNormalizedPosition = System.Math.Clamp(value, 0f, 1f); }
        }
    }
}
