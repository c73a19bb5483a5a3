/*
 * On Start, takes the UGUI_PlayerController from the assigned playerController object and calls
 * its ScreenActions once.
 */
using UnityEngine;


using VrPlayer.Library;
using VrPlayer.PlayController;

namespace VrPlayer.UGUI
{
    public class ScreenSelectActions : MonoBehaviour
    {

        public GameObject playerController;

        UGUI_PlayerController playerActions;

        void Start()
        {
            playerActions = playerController.GetComponent<UGUI_PlayerController>();

            playerActions.ScreenActions();
        }
    }
}
