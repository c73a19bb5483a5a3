/*
 * Handles one button of the subtitle code-page list, whose GameObject name is the code page sent
 * to the player. The stream index comes from the currently chosen subtitle, or is -1 when none is
 * chosen. The change is applied only while the player is STARTED, and the code-page list callback
 * on MoreSelectActions is told of the choice in every case.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using VrPlayer.Library;
using VrPlayer.PlayController;

namespace VrPlayer.UGUI
{
    public class SubtitleCodecCallback : MonoBehaviour
    {
        public GameObject moreSetting;
        private MoreSelectActions moreHandlers;

        //-------------------------------------------
        private void Start()
        {
            moreHandlers = moreSetting.GetComponent<MoreSelectActions>();

            MultifunctionalButton multButton = GetComponent<MultifunctionalButton>();
            multButton.scrollBtnEvent.AddListener(SetSubtCodec);
        }

        private void SetSubtCodec(PointerEventData eventData)
        {
            int subtIndex = -1;

            string strTarget = gameObject.name;

            PlayerControllerStatus status = PlayerControllerStatus.STOPED;
            LogManager.Debug("-----------  SetSubtWithCodePage " );
            if (string.IsNullOrEmpty(moreHandlers.currentSubt))
            {
                subtIndex = -1;//: disable subtitle codec
            }
            else
            {
                // If currentSubt is not a key, TryGetValue sets subtIndex to 0, not -1.
                moreHandlers.subtsIndex.TryGetValue(moreHandlers.currentSubt, out subtIndex);
            }

            status = PlayControl.instance.GetCurrentStatus();
            if (status == PlayerControllerStatus.STARTED)
            {
                LogManager.Debug("-----------  SetSubtWithCodePage "  );
                PlayControl.instance.SetSubtWithCodePage(subtIndex, strTarget);
            }

            //update information on UI
            moreHandlers.SubtsCodecListCb(strTarget);

        }

    }
}
