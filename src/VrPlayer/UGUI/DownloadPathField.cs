/*
 * One breadcrumb button in the download-path trail. Awake shows the GameObject name, cut to at
 * most 12 characters. Start puts the arrow at the button's right end, places the button just after
 * a parent crumb and that crumb's arrow, then reports its corners once through OnPosUpdated.
 * Clicking a crumb that has a following crumb hands that child to the controller to trim the trail
 * and then destroys it.
 */
using UnityEngine;

namespace VrPlayer.UGUI
{
    /// <summary>
    /// Class definition
    /// </summary>
    class DownloadPathField : ButtonTextSize
    {
        //-----------------------------------------------------Constants-----------------------------------------------------
        const int maxLength = 12;
        const string separate = "...";
        //-----------------------------------------------------Constants-----------------------------------------------------

        //--------------------------------------------------Description-------------------------------------------------------

        //--------------------------------------------------Description-------------------------------------------------------

        //-------------------------------------------------Variables-----------------------------------------------------
        public GameObject arrowTemplate;
        public GameObject controllerObject;
        public GameObject childObject;
        /// <summary>
        /// Called once at the end of Start and then cleared; the controller attaches FieldMoveLeft
        /// here.
        /// </summary>
        public PositionUpdated OnPosUpdated;
                
        BoxInfo _posInfo;
        Vector3[] corners = new Vector3[4];
        private DownloadPathController controller;

        RectTransform parentRect;
        BoxInfo buttonPos;
        float arrowWidth;
        RectTransform arrowRect;
        //-------------------------------------------------Variables-----------------------------------------------------

        //-------------------------------------------------Logic---------------------------------------------------------
        public BoxInfo posInfo
        {

            // Recomputed on every read, so it follows the crumb as the trail moves. left and right
            // are the text rect's top-left and top-right world corners.
            get
            {
                Vector3[] corners = new Vector3[4];
                textRect.GetWorldCorners(corners);
                _posInfo.left = corners[1];
                _posInfo.right = corners[2];
                _posInfo.pos = textRect.position;
                _posInfo.used = true;
                return _posInfo;
            }
        }

        /// <summary>
        /// Element-wise comparison that is false when the lengths differ. The loop breaks at the
        /// first mismatch, so only a full pass gives true; two empty arrays compare equal.
        /// </summary>
        bool ArrayEquals(Vector3[] src, Vector3[] dst)
        {
            if (src.Length == dst.Length)
            {
                int index = 0;
                for (; index < src.Length; ++index)
                {
                    if(!src[index].Equals(dst[index]))
                    {
                        break;
                    }
                }

                return index == src.Length ? true : false;
            }

            return false;
        }

        string GetDisplayContext(string context)
        {
            string displayContext;

            if (string.IsNullOrEmpty(context))
            {
                displayContext = string.Empty;
            }
            else if (context.Length > maxLength)
            {
                int length = separate.Length;
                displayContext = context.Substring(0, maxLength - length);
                displayContext += separate;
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

            // AddButton sets the name before calling SetActive(true). When the template is
            // inactive, Awake therefore runs after renaming and sees the final name.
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

            var size = buttonRect.sizeDelta.x;
            Vector3 arrowPos = arrowTemplate.transform.localPosition;
            // The arrow's x is set to the button width, so it sits just after the button.
            arrowTemplate.transform.localPosition = new Vector3(size, arrowPos.y, arrowPos.z);

            // Place the button after the parent field and its arrow
            var parentTransform = transform.parent;
            var parentButton = parentTransform.GetComponent<UnityEngine.UI.Button>();
            if(parentButton != null)
            {
                parentRect = parentTransform.GetComponent<RectTransform>();
                if (parentRect != null)
                {
                    size = parentRect.sizeDelta.x + arrowWidth;
                    // When the parent is a crumb, x is the parent's width plus the arrow width: a
                    // 120-wide parent and a 20-wide arrow put this crumb at x 140.
                    buttonRect.localPosition = new Vector3(size, 0.0f, buttonRect.localPosition.z);
                }
                
            }

            // controllerObject must hold the DownloadPathController; the click handler calls into
            // it.
            controller = controllerObject.GetComponent<DownloadPathController>();

            if (buttonRect != null)
            {
                buttonRect.GetWorldCorners(corners);
                // index 0 for left bottom position
                // index 1 for left top position
                // index 2 for right top position
                // index 3 for right bottom position
                buttonPos.left = corners[1];
                buttonPos.right = corners[2];
                buttonPos.pos = buttonRect.position;

                if (OnPosUpdated != null)
                {
                    OnPosUpdated(buttonPos);
                    // Cleared after the call, so the controller's overflow check runs once per
                    // crumb.
                    OnPosUpdated = null;
                }
            }
        }

        public override void OnClickProcess()
        {
            base.OnClickProcess();

            // The newest crumb has no child, so clicking it only runs the base behaviour.
            Transform childT = childObject != null ? childObject.transform : null;

            // Destroy the child button
            if (childT != null)
            {
                GameObject child = childT.gameObject;
                // Update Path infomation notify all child object about self changed,content display task and so on
                controller.AddressFieldOptCb(child);  // Has to be here,since the callback function may use childObject as parament
                // Destroying the child also removes every crumb nested under it.
                Destroy(child);
            }
        }

        public void EnableInteract()
        {
            // Both the UI Button and the base class's own flag are set, so the two stay in step.
            button.interactable = true;
            interactable = true;
        }

        public void DisableInteract()
        {
            button.interactable = false;
            interactable = false;
        }

        //-------------------------------------------------Logic-------------------------------------------------------------
    }
}
