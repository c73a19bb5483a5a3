/*
 * Makes the buttons that use this class act as a single-selection group, through the static
 * selectedObject and a NotificationCenter broadcast. Awake hooks the click of a Button or
 * ComplexButton on the same GameObject and registers for the EventCallBack notification. Clicking
 * an item that is not the current selection shows selectedSprite, records the item and posts
 * EventCallBack; every other registered item then shows normalSprite and clears selected. Clicking
 * the current selection deselects it and posts nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace VrPlayer.UGUI
{ 
    public class PlayerCustomItem : MonoBehaviour
    {
        public Sprite selectedSprite;
        public Sprite normalSprite;
        public bool selected;

        /// <summary>
        /// Shared by every instance: the GameObject of the item currently selected, or null.
        /// </summary>
        public static GameObject selectedObject;


        protected Button current;
        private NotificationCenter notificationDefaultCenter;
        private Image targetImage;


        protected virtual void Awake()
        {
           
            Selectable selectable=null;
            

            selectable = GetComponent<Selectable>();
       
            // Needs a Selectable on the same GameObject; the cast throws if its target graphic is
            // some Graphic other than an Image.
            targetImage = (Image)selectable.targetGraphic;


            current = selectable as Button;
            if (current != null)
            {
                current.onClick.AddListener(ButtonClicked);
            }

            else
            {
                ComplexButton complexInstance = selectable as ComplexButton;

                if (complexInstance != null)
                {
                    complexInstance.OnButtonClicked.AddListener(ButtonClicked);
                    
                }
            }

            notificationDefaultCenter = NotificationCenter.DefaultCenter();
            notificationDefaultCenter.AddObserver(this, "EventCallBack");
        }


        protected virtual void EventCallBack(Notification data)
        {
            // The sender skips its own notification so it keeps its selected look; a notification
            // with a null sender changes nothing.
            if (data.sender != null && (!data.sender.Equals(this)))
            {
                if (normalSprite != null)
                {
                    targetImage.sprite = normalSprite;
                }

                selected = false;
            }
        }

        private void ButtonClicked()
        {
            ButtonSelected();
        }

        protected virtual void ButtonSelected()
        {
            if (!this.gameObject.Equals(selectedObject))
            {
                //show select status
                if (selectedSprite != null)
                    targetImage.sprite = selectedSprite;

                //record selected status
                selectedObject = this.gameObject;
                selected = true;

                //notication
                notificationDefaultCenter.PostNotification(this, "EventCallBack",this);
            }
            else
            {
                //show normal
                if (normalSprite != null)
                    targetImage.sprite = normalSprite;

                //record normal status
                selectedObject = null;
                selected = false;


            }
        }


        protected virtual void OnEnable()
        {
            // A re-enabled item always starts unselected, and if it was the shared selection, that
            // selection is cleared too.
            if (this.gameObject.Equals(selectedObject))
            {
                selectedObject = null;
            }

            if (normalSprite != null)
                targetImage.sprite = normalSprite;

            selected = false;
        }
    }
}
