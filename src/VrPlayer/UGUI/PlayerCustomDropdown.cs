/*
 * Adds to PlayerCustomItem's single-selection behaviour an icon that shows either the screen mode
 * or the 3D video mode, chosen by customType. The icon is the Image on the child named Image. The
 * mode's enum value indexes normalSprites or selectSprites, so both arrays need an entry for every
 * value used. On enable, a coroutine waits 0.1 s and then reads the current mode from
 * playerController; selection changes, notifications from other items and pointer hover all redraw
 * that stored mode with either the highlighted or the normal sprite.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VrPlayer.PlayController;

namespace VrPlayer.UGUI
{ 
    public class PlayerCustomDropdown : PlayerCustomItem, IPointerEnterHandler
            , IPointerExitHandler
    {
        public enum DropdownType
        {
            DropdownScreen=0,
            DropdownVideo,
        }
        
        public UGUI_PlayerController playerController;
        public DropdownType customType;
        public Sprite[] normalSprites;
        public Sprite[] selectSprites;

        private Image _target;
        private ScreenMode currentScreen;
        private Video3DMode currentVideoMode;

        private Image target
        {
            get
            {
                if (_target == null)
                {
                    // Throws if there is no child named Image; once found, the Image is cached.
                    _target = transform.Find("Image").transform.GetComponent<Image>();
                }

                return _target;
            }
        }
        //----------------------------------------------------------------------

        private IEnumerator WaitForPlayerStart()
        {
            // After this delay the mode is read from playerController; if playerController is
            // null, the icon keeps whatever sprite it had.
            yield return new WaitForSeconds(0.1f);

            if(playerController!=null)
            {
                if (customType == DropdownType.DropdownScreen)
                {
                    currentScreen = playerController.currentScreenType;
                    SetScreen(currentScreen);
                }
                else if (customType == DropdownType.DropdownVideo)
                {
                    currentVideoMode = playerController.currentVideotype;
                    SetVideoMode(currentVideoMode);
                }
            }
           
        }



        /// <summary>
        /// base.OnEnable first resets selected to false, so unless a click arrives during the
        /// delay, the coroutine draws the normal sprite.
        /// </summary>
        override protected void OnEnable()
        {
            base.OnEnable();

            StartCoroutine(WaitForPlayerStart());

        }

        /// <summary>
        /// If another item posted, the base has just cleared selected and the stored mode is
        /// redrawn normal; if this item posted, its current selection is kept.
        /// </summary>
        override protected void EventCallBack(Notification data)
        {
            base.EventCallBack(data);
            if (customType == DropdownType.DropdownScreen)
            {
                SetScreen(currentScreen);
            }
            else if (customType == DropdownType.DropdownVideo)
            {
                SetVideoMode(currentVideoMode);
            }
        }
        /// <summary>
        /// Runs after the base toggles selected, so a second click on the same item redraws the
        /// normal sprite.
        /// </summary>
        protected override void ButtonSelected()
        {
            base.ButtonSelected();
            if (customType == DropdownType.DropdownScreen)
            {
                SetScreen(currentScreen);
            }
            else if (customType == DropdownType.DropdownVideo)
            {
                SetVideoMode(currentVideoMode);
            }
        }

        private void ChangeScreen(ScreenMode type,bool highlight)
        {
            currentScreen = type;
            if(highlight)
        {
            // (int)type is the array index, so a mode whose value is 1 uses selectSprites[1].
            target.sprite = selectSprites[(int)type]; 
        } 
            else
        {
            target.sprite = normalSprites[(int)type]; 
        }
    }

        public void SetScreen(ScreenMode type)
        {
            ChangeScreen(type,selected);
        }

        public void ChangeVideoMode(Video3DMode mode, bool highlight)
        {
            currentVideoMode = mode;
            if(highlight)
        {
            target.sprite = selectSprites[(int)mode];
        }
            else
            {
                target.sprite = normalSprites[(int)mode];
            }
        }

        public void SetVideoMode(Video3DMode mode)
        {
            ChangeVideoMode(mode,selected);
        }

        /// <summary>
        /// Hovering always shows the highlighted sprite, whatever the selection.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {

            if (customType == DropdownType.DropdownScreen)
            {
                ChangeScreen(currentScreen,true);
            }
            else if (customType == DropdownType.DropdownVideo)
            {
                ChangeVideoMode(currentVideoMode, true);
            }
        }

        /// <summary>
        /// Restores the sprite that matches selected, undoing the hover highlight.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            if (customType == DropdownType.DropdownScreen)
            {
                ChangeScreen(currentScreen, selected);
            }
            else if (customType == DropdownType.DropdownVideo)
            {
                ChangeVideoMode(currentVideoMode, selected);
            }
        }


    }
}
