/*
 * Shows one breadcrumb button of an address bar. Its label is the object's name cut to twelve
 * characters, the base class sizes the button to that label, and it is placed right of a parent
 * breadcrumb button, leaving room for one arrow. Start reports the button's top corners and centre
 * once through OnPosUpdated, while posInfo reads the label's corners on demand. A click hands
 * childObject to the AddressController on controllerObject and then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.UGUI;

namespace VrPlayer.UGUI
{
    class AddressFieldOpt : ButtonTextSize
    {
        public GameObject arrowTemplate;
        public GameObject controllerObject;
        public GameObject childObject;
        /// <summary>
        /// Invoked at most once, from Start, then cleared so later handlers are never called.
        /// </summary>
        public PositionUpdated OnPosUpdated;

        private const int maxLength = 12;
        private const string separate = "...";
        private BoxInfo _posInfo; //storage relative param
        private AddressController controller;
        private RectTransform parentRect;
        private Vector3[] corners = new Vector3[4];
        private BoxInfo buttonPos;
        private float arrowWidth;
        private RectTransform arrowRect;

        public BoxInfo posInfo
        {
            get
            {
                Vector3[] corners = new Vector3[4];
                // Unity returns world corners as bottom-left, top-left, top-right, bottom-right,
                // so index 1 and 2 are the label's top edge; this measures the label, not the
                // whole button, and refreshes the cache on every read.
                textRect.GetWorldCorners(corners);
                _posInfo.left = corners[1];
                _posInfo.right = corners[2];
                _posInfo.pos = textRect.position;
                _posInfo.used = true;
                return _posInfo;
            }
        }

        /// <summary>
        /// True only when both arrays have the same length and every element matches by
        /// Vector3.Equals, which compares components exactly rather than approximately.
        /// </summary>
        private bool ArrayEquals(Vector3[] src, Vector3[] dst)
        {
            if (src.Length == dst.Length)
            {
                int i = 0;
                for (; i < src.Length; i++)
                {
                    if (!src[i].Equals(dst[i]))
                        break;
                }
                return i == src.Length;
            }
            return false;
        }

        /// <summary>
        /// Null or empty gives an empty string. Text longer than maxLength keeps its first nine
        /// characters plus the separator, so "ProjectArchiveFolder" becomes "ProjectAr...", exactly
        /// twelve. Text of twelve or fewer passes unchanged.
        /// </summary>
        private string GetDisplayContext(string context)
        {
            string displayContext;
            if (string.IsNullOrEmpty(context))
            {
                displayContext = string.Empty;
            }
            else if (context.Length > maxLength)
            {
                int separateLength = separate.Length;
                displayContext = context.Substring(0, maxLength - separateLength); // -3 for ...
                displayContext += separate;//附加上'...'
            }
            else
            {
                displayContext = context;
            }
            return displayContext;
        }

        public override void Awake()
        {
            base.Awake();

            // Set here rather than in Start so the base Start sizes the button to the shortened
            // label.
            font.text = GetDisplayContext(gameObject.name);
        }

        public void EnableArrow(bool enabled)
        {
            arrowTemplate.SetActive(enabled);
        }

        public override void Start()
        {
            base.Start();


            arrowRect = arrowTemplate.GetComponent<RectTransform>();
            arrowWidth = arrowRect.rect.width;
            // Already the fitted width, because base.Start above resized buttonRect to the text.
            float buttonWidth = buttonRect.sizeDelta.x;

            Vector3 arrowPos = arrowTemplate.transform.localPosition;

            arrowTemplate.transform.localPosition = new Vector3(buttonWidth, arrowPos.y, arrowPos.z);

            // Only a parent carrying a Button counts as the previous breadcrumb; this button is
            // then offset by that parent's width plus one arrow width, chaining the buttons along
            // x.
            Transform parentTransform = base.transform.parent;
            UnityEngine.UI.Button btn = parentTransform.GetComponent<UnityEngine.UI.Button>();
            if (btn != null)
            {
                parentRect = parentTransform.GetComponent<RectTransform>();
                if (parentRect != null)
                {
                    float xPos = parentRect.sizeDelta.x + arrowWidth;
                    buttonRect.localPosition = new Vector3(xPos, 0, buttonRect.localPosition.z);
                }
            }

            controller = controllerObject.GetComponent<AddressController>();

            if (buttonRect != null)
            {
                buttonRect.GetWorldCorners(corners);

                buttonPos.left = corners[1];
                buttonPos.right = corners[2];
                buttonPos.pos = buttonRect.position;

                if (OnPosUpdated != null)
                {
                    OnPosUpdated(buttonPos);
                    OnPosUpdated = null;
                }
            }
        }


        public override void OnClickProcess()
        {
            base.OnClickProcess();


            Transform childTransform = childObject != null ? childObject.transform : null;

            if (childTransform != null)
            {
                // The controller gets the object before Destroy, which Unity carries out only at
                // the end of the frame.
                controller.AddressFieldOptCb(childTransform.gameObject);

                Destroy(childTransform.gameObject);
            }
        }

        /// <summary>
        /// Both flags change together: the Button's flag gates clicks, the base-class flag gates
        /// the hover colour change.
        /// </summary>
        public void EnableInteract()
        {
            button.interactable = true;
            interactable = true;
        }

        public void DisableInteract()
        {
            button.interactable = false;
            interactable = false;
        }

    }
}
