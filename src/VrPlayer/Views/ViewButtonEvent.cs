/*
 * A non-generic UnityEvent subclass with no added members, usable as a named, parameterless event
 * type.
 */
using UnityEngine.Events;

namespace VrPlayer.Views
{
    public class ViewButtonEvent : UnityEvent
    {
    }
}
