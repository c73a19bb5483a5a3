/*
 * Builds the loop-mode option list each time the panel is enabled and removes it when the panel is
 * disabled, so the highlight always reflects the current mode. The three items are named by the
 * current language's none, single and order strings. Each item gets a LoopCallback wired to
 * moreSetting and a MultifunctionalButton, and the item matching PlayControl's current loop mode
 * is drawn pressed.
 */
namespace VrPlayer.UGUI
{    
    using UnityEngine;
    using VrPlayer.Front;
    using VrPlayer.Library;
    using VrPlayer.PlayController;

    public class LoopHandler : ContentItemHandler
    {
        public GameObject moreSetting;

        protected override void Awake()
        {            
            base.Awake();
        }

        /// <summary>
        /// Reuses components already on the item, or adds them, so an item is never given a second
        /// callback.
        /// </summary>
        private void RegisterCallback(GameObject target)
        {
            MultifunctionalButton btn = null;
            LoopCallback callback = target.GetComponent<LoopCallback>();
            if (callback == null)
            {
                callback = target.AddComponent<LoopCallback>();
            }
            callback.moreSetting = moreSetting;

            btn = target.GetComponent<MultifunctionalButton>();
            if (btn == null)
            {
                btn = target.AddComponent<MultifunctionalButton>();
            }

            // The pressed item is chosen by comparing the item's name with the localized string
            // for the current mode. For example, mode Single highlights only the item named by the
            // single string.
            PlayController_Loop cur_loop = PlayControl.instance.GetLoopMode();
            if ((cur_loop == PlayController_Loop.None && target.name.Equals(MenuOptionString.m_CurrentLanguage.none)) ||
                (cur_loop == PlayController_Loop.Single && target.name.Equals(MenuOptionString.m_CurrentLanguage.single)) ||
                (cur_loop == PlayController_Loop.Order && target.name.Equals(MenuOptionString.m_CurrentLanguage.order)))
            {
                btn.SetPressedColor();
            }
        }

        private void AddOptions()
        {
            string[] loopModel = { MenuOptionString.m_CurrentLanguage.none, MenuOptionString.m_CurrentLanguage.single, MenuOptionString.m_CurrentLanguage.order };

            
            AddItems(loopModel, true);

            foreach (GameObject each in items)
            {
                RegisterCallback(each);
            }
        }

        protected void OnEnable()
        {
            AddOptions();
        }

        protected void OnDisable()
        {
            RemoveAllItems();
        }
    }
}
