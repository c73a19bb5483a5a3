/*
 * Handles one button of the audio track list. A press maps the button's GameObject name to a
 * stream index through tracksIndex and calls SetTrack only while the player is STARTED.
 * TrackListCb receives the name whether or not the lookup succeeded.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using VrPlayer.Library;
using VrPlayer.PlayController;

namespace VrPlayer.UGUI
{
    public class TrackCallback : MonoBehaviour
    {
        public GameObject moreSetting;
        private MoreSelectActions moreHandlers;

        private void SetTrackIndex(PointerEventData eventData)
        {
            int streamIndex = 0 ;

           
            bool containedInKey = moreHandlers.tracksIndex.TryGetValue(gameObject.name, out streamIndex);
            if (containedInKey)
            {
                PlayerControllerStatus status = PlayControl.instance.GetCurrentStatus();
                if (status == PlayerControllerStatus.STARTED)
                {
                    PlayControl.instance.SetTrack(streamIndex);
                }
            }
            else
            {
                LogManager.Warn(gameObject.name + " isn't contained");
            }

            //update information on UI
            moreHandlers.TrackListCb(gameObject.name);

        }

        //-------------------------------------------
        private void Start()
        {
            // moreSetting must be set before Start; TrackHandler assigns it right after adding
            // this component.
            moreHandlers = moreSetting.GetComponent<MoreSelectActions>();

            MultifunctionalButton multButton = GetComponent<MultifunctionalButton>();
            multButton.scrollBtnEvent.AddListener(SetTrackIndex);
        }
    }
}
