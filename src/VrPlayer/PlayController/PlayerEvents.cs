/*
 * Serializable UnityEvent carrying a PlayController_Status, shown in the Inspector.
 */
using System;
using UnityEngine;

namespace VrPlayer.PlayController
{
    [Serializable]
    public class PlayerEvents : UnityEngine.Events.UnityEvent<PlayController_Status>
    {

    }
}
