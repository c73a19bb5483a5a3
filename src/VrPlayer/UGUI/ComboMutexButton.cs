/*
 * Adds an icon sprite to the mutex button's pressed and normal look; because the base calls
 * StatusTween from Awake and from Select, the icon always changes together with the title color
 * and background.
 */
using UnityEngine;
using VrPlayer.Library;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace VrPlayer.UGUI {
    public class ComboMutexButton : MutexButton 
    {
        public Image iconTarget;
        public Sprite iconPressed;
        public Sprite iconNormal;

        protected override void StatusTween(bool enable)
        {
            base.StatusTween(enable);

            if (enable)
            {
                iconTarget.sprite = iconPressed;
            }
            else
            {
                iconTarget.sprite = iconNormal;
            }
        }
    }
}
