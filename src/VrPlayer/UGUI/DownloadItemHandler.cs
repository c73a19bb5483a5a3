/*
 * Drives one row of the download-folder list, where the GameObject name holds the row's path. On
 * Start it labels the row with the name's postfix and, when the label is narrower than the rolling
 * strip, shifts it toward the centre. Clicking a row that is a directory and not access-protected
 * asks the path controller to descend into it. Pointer enter and exit switch the text-rolling
 * effect on and off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VrPlayer.Library;

namespace VrPlayer.UGUI
{
    [RequireComponent(typeof(Button))]
    public class DownloadItemHandler : ScrollButtonClick, IPointerEnterHandler, IPointerExitHandler
    {
        //-----------------------------------------------Description -----------------------------------------------------------

        //-------------------------------------------------Description -----------------------------------------------------------

        //----------------------------------------------including market variables  ------------------------------------------
        [Header("Extend UI controller elements")]
        public GameObject addressField;         

        DownloadPathController addressController = null;

        TextRolling stripScript;
        //----------------------------------------------including market variables  ----------------------------------------------

        //------------------------------------------------------MonoBehaviour  -------------------------------------------------
        public override void Start()
        {
            base.Start();

            // The addressField must carry a DownloadPathController; without one, clicks on
            // directory rows would fail.
            addressController = addressField.GetComponent<DownloadPathController>();

            Text context = GetComponentInChildren<Text>();
            context.text = Library.Library.GetPostfix(gameObject.name);
            stripScript = GetComponentInChildren<TextRolling>(true);
           
            /// Image and text position update
            ContentImmediate conImme =  context.GetComponent<ContentImmediate>();
            // The preferred size is the label's natural width, which is compared against the
            // strip's width below.
            Vector2 contextSize = conImme.GetPreferredSize();
            /// The child Image object of the text parent component is located
            RectTransform extend = stripScript.GetComponent<RectTransform>();
            if (contextSize.x < extend.sizeDelta.x)
            {
                Vector3 posInfo = context.rectTransform.localPosition;
                // The offset is half the spare width, and it replaces the x position rather than
                // adding to it. A 300-wide strip with 200 of text gives x = 50.
                float offset = (extend.sizeDelta.x - contextSize.x) * 0.5f;
                context.rectTransform.localPosition = new Vector3(offset, posInfo.y, posInfo.z);
            }
            
        }

        public override void OnScrollButtonClick()
        {
            string str = string.Empty;

            LogManager.Debug("OnScrollButtonClick gameObject.name = " + gameObject.name);

            // Rows that are not directories do nothing when clicked.
            if ( Library.Library.IsDirectory(gameObject.name))
            {
                str = Library.Library.GetPostfix(gameObject.name);
                // Only the postfix is passed; the controller appends it to its current address.
                if(!Library.Library.GetAccessProtected(gameObject.name))
                    addressController.LocalDisplayOptCb(str);
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            stripScript.enabled = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            stripScript.enabled = false;
        }

        //------------------------------------------------------MonoBehaviour  ---------------------------------------------------
    }
}
