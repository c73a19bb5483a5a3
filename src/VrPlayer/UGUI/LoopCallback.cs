/*
 * Forwards a click on one loop-mode list item to the MoreSelectActions panel, passing the item's
 * object name so that LoopListCb can map it to a loop mode.
 */
namespace VrPlayer.UGUI
{    
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using VrPlayer.Front;
    using VrPlayer.Library;
    using VrPlayer.PlayController;

    public class LoopCallback : MonoBehaviour
    {
        public GameObject moreSetting;
        private MoreSelectActions moreHandlers;

        private void Start()
        {
            // moreSetting must be assigned before Start runs. LoopHandler sets it right after
            // adding this component, and Start only runs later.
            moreHandlers = moreSetting.GetComponent<MoreSelectActions>();
            MultifunctionalButton button = this.GetComponent<MultifunctionalButton>();
            button.scrollBtnEvent.AddListener(SetLoop); 
        }

        private void SetLoop(PointerEventData eventData)
        {
            moreHandlers.LoopListCb(this.gameObject.name);
        }
    }
}
