/*
 * A component whose enable and disable handlers do nothing.
 */
using UnityEngine;

namespace VrPlayer.SDK
{
    class SteamBoundControl : MonoBehaviour
    {
        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }
    }
}
