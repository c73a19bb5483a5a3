/*
 * A serializable UnityEvent that passes a KeyboardCode and a KeyboardOption to its listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using VrPlayer.PlayController;

namespace VrPlayer.Input
{
    [System.Serializable]
    public class KeyboardEvent : UnityEvent<KeyboardCode, KeyboardOption>
    { }
}
