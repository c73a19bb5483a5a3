/*
 * Tints a button's child text with pressedColor while the pointer is down and restores the colour
 * saved at press time on release.
 */
namespace VrPlayer.UGUI
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class ButtonFontColor : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private Text m_Font;

        public Color pressedColor = new Color(3f / 255f, 204f / 255f, 1f, 1f);

        private Color orginColor = Color.white;

        private void Awake()
        {
            m_Font = GetComponentInChildren<Text>();
        }

        /// <summary>
        /// Reapplies the last saved colour, which is white before any press, so a press cut short
        /// by disabling doesn't leave the pressed tint.
        /// </summary>
        private void OnEnable()
        {
            m_Font.color = orginColor;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            orginColor = m_Font.color;
            m_Font.color = pressedColor;
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            m_Font.color = orginColor;
        }
    }
}
