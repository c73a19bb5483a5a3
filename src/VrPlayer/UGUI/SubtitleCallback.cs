/*
 * Handles one button of the subtitle list. On a MultifunctionalButton press it looks up the
 * button's GameObject name in subtsIndex and, only while the player is STARTED, switches to that
 * stream with the current code page. The MoreSelectActions list callback runs afterwards in every
 * case, even when the name is missing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using VrPlayer.Library;
using VrPlayer.PlayController;

namespace VrPlayer.UGUI
{
    public class SubtitleCallback : MonoBehaviour
    {
        public GameObject moreSetting;
        private MoreSelectActions moreHandlers;

        //-------------------------------------------
        private void Start()
        {
            // moreSetting must be assigned before Start; SubtilteHandler sets it right after
            // adding this component.
            moreHandlers = moreSetting.GetComponent<MoreSelectActions>();

            MultifunctionalButton multButton = GetComponent<MultifunctionalButton>();
            multButton.scrollBtnEvent.AddListener(SetSubtIndex);
        }

        private void SetSubtIndex(PointerEventData eventData)
        {
            PlayerControllerStatus status = PlayerControllerStatus.STOPED;

            int subtIndex = -1;

            // The lookup works only if the button's GameObject name is exactly a subtsIndex key.
            bool containedInKey = moreHandlers.subtsIndex.TryGetValue(gameObject.name, out subtIndex);
            if (containedInKey)
            {
                status = PlayControl.instance.GetCurrentStatus();
                if (status == PlayerControllerStatus.STARTED)
                {
                    PlayControl.instance.SetSubtWithCodePage(subtIndex, moreHandlers.currentSubtCode);
                }
            }
            else
            {
                LogManager.Warn(gameObject.name + " isn't contained");
            }

            //update information on UI
            moreHandlers.SubtsListCb(gameObject.name);

        }


    }
}
