/*
 * Holds two static read-only float offsets, each set to 0.7.
 */
using UnityEngine;
namespace VrPlayer.Drag
{
    public static class RelativePositionMap
    {
        public static readonly float browserPanelResetDelta= 0.7f;
        public static readonly float browserPromptDistanceDelta = 0.7f;
    }
}
