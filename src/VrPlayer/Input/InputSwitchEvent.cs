/*
 * A serializable UnityEvent carrying one bool, which lets it be set in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace VrPlayer.Input
{
    [Serializable]
    public class InputSwitchEvent : UnityEvent<bool>
    {
    }
}
