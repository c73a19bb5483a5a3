using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VrPlayer.UGUI
{
    [RequireComponent(typeof(Button))]
    public class BrowserItemHandler : ScrollButtonClick, IPointerEnterHandler, IPointerExitHandler
    {
        //---------------------------------------------------------Constants-----------------------------------
        //---------------------------------------------------------Constants-----------------------------------

        //---------------------------------------------------------Variables-----------------------------------
        [Header("Address display field ")]
        public GameObject addressDisplay;

        [Header("Delete icon ")]
        public GameObject delete;
        public Image m_FileImage;
        public Image m_FileIcon;

        public static bool hover = false;

        // Text of the address display field
        protected Text context;
        private TextRolling m_StripScript;

        // If mouse enter current button
        protected bool hasEnter;
        protected bool prevHasEnter;
        // Disable delete operation
        protected bool disableDel;

        // 15 * 32 character display w * h
        public int lengthSize = 480;

        // The sprites that a row's thumbnail and icon loads made
        protected Sprite m_ThumbSprite;
        protected Sprite m_IconSprite;

        //---------------------------------------------------------Variables-----------------------------------

        //---------------------------------------------------------Logic---------------------------------------
        /// <summary>
        /// Run logic command while enter and exit event occurred
        /// </summary>
        protected virtual void Process()
        {
            if (prevHasEnter != hasEnter)
            {
                if (hasEnter)
                {
                    if (!disableDel && delete != null) delete.SetActive(true);
                }
                else
                {
                    if (!disableDel && delete != null) delete.SetActive(false);
                }
            }
            prevHasEnter = hasEnter;
        }

        protected virtual void Awake()
        {
            m_StripScript = GetComponentInChildren<TextRolling>(true);

            context = addressDisplay.GetComponentInChildren<Text>(true);
        }

        protected virtual void OnEnable()
        {
            InvokeRepeating("Process", 0f, 0.1f);

            hasEnter = false;
        }

        protected virtual void OnDisable()
        {
            CancelInvoke("Process");
        }

        private void OnDestroy()
        {
            ReleaseSprite(m_ThumbSprite);
            ReleaseSprite(m_IconSprite);
        }

        // A sprite made by a load, with its texture unless that is the shared white one.
        protected void ReleaseSprite(Sprite sprite)
        {
            if (sprite != null)
            {
                if (sprite.texture != Texture2D.whiteTexture)
                {
                    Destroy(sprite.texture);
                }
                Destroy(sprite);
            }
        }

        /// <summary>
        /// Client override to implement some logic that update content
        /// </summary>
        protected virtual void UpdateAddressContext()
        {

        }

        // The pointer enter current button callback functions
        public void OnPointerEnter(PointerEventData eventData)
        {
            UpdateAddressContext();

            hover = true;
            hasEnter = true;
            m_StripScript.enabled = true;
        }

        // The pointer exit current button callback functions
        public void OnPointerExit(PointerEventData eventData)
        {
            hover = false;
            m_StripScript.enabled = false;
            hasEnter = false;
        }

        /// <summary>
        /// Child is the button that sub component
        /// </summary>
        public void OnChildEnter()
        {
            hasEnter = true;
            hover = true;
        }

        /// <summary>
        /// Child is the button that sub component
        /// </summary>
        public void OnChildExit()
        {
            hasEnter = false;
            hover = false;
        }
        //---------------------------------------------------------Logic-------------------------------------
    }

}
