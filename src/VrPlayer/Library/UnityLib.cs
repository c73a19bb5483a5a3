/*
 * Hierarchy helpers for the screens.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VrPlayer.Library
{
    public static class UnityLib
    {
        // The other children of screen's parent (the screen's followers), without the screen itself.
        public static List<Transform> GetScreenBrothers(Transform screen)
        {
            List<Transform> brothers = new List<Transform>();
            Transform parent = screen.parent;
            if (parent == null)
            {
                return brothers;
            }
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child != null && child != screen)
                {
                    brothers.Add(child);
                }
            }
            return brothers;
        }
    }
}
