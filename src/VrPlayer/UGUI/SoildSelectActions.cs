/*
 * On Start, takes the UGUI_PlayerController on playerController and runs its SolidModeActions
 * once.
 */
using UnityEngine;


using VrPlayer.Library;


namespace VrPlayer.UGUI
{
    public class SoildSelectActions : MonoBehaviour
    {

        public GameObject playerController;

        UGUI_PlayerController playerActions;

        void Start()
        {
            playerActions = playerController.GetComponent<UGUI_PlayerController>();

            playerActions.SolidModeActions();
        }
    }
}
