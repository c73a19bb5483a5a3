/*
 * Records a screen's world position, rotation and local scale. It also records each element from
 * UnityLib.GetScreenBrothers as a point in the screen's local space, together with its world
 * rotation. SetScreenScale resizes the screen and re-places those elements so they keep their spot
 * relative to it. ResetElements restores the screen, then the elements' positions and rotations.
 */
using System.Collections.Generic;
using UnityEngine;
using VrPlayer.Library;

namespace VrPlayer.Drag
{
    public class ScreenResetOriginalParams
    {
        Vector3  startPosition;
        Vector3 startScale;
        Quaternion startRotation;
        Dictionary<Transform, Vector3> positions = new Dictionary<Transform, Vector3>();
        Dictionary<Transform, Quaternion> rotations = new Dictionary<Transform, Quaternion>();
        Transform screen;
        public ScreenResetOriginalParams(Transform screen)
        {
            this.screen = screen;
            startPosition = screen.position;
            startRotation = screen.rotation;
            startScale = screen.localScale;
            List<Transform> brothers = UnityLib.GetScreenBrothers(screen);
            Vector3 dp;
            foreach (Transform child in brothers)  {
                // Example: for an unrotated screen at the origin with scale 2, an element at world
                // (1, 0, 0) is stored as (0.5, 0, 0). After scaling to 4, TransformPoint places it
                // at (2, 0, 0).
                dp = screen.InverseTransformPoint(child.position);
                LogManager.Debug(child.name +" local pos " + dp + " rotation = " + child.rotation);
                // Dictionary.Add throws if the same element is listed twice.
                positions.Add(child, dp);
                rotations.Add(child, child.rotation);
            }
        }
        public void SetScreenScale(Vector3 scale)
        {
 
                screen.localScale = scale;
            Vector3 pos;
            var keys = positions.Keys;
            foreach (var item in keys) {
                pos = Vector3.zero;
                if (positions.TryGetValue(item, out pos)) {
                    item.position = screen.TransformPoint(pos);
                }
            }
        }

        public void ResetElements()
        {
            // The screen is restored first so that TransformPoint maps the elements through the
            // original pose.
            screen.position = startPosition;
            screen.rotation = startRotation;
            screen.localScale = startScale;
            var keys = positions.Keys;
            foreach (var item in keys) {
                Vector3 pos;
                if (positions.TryGetValue(item, out pos)) {
                    item.position = screen.TransformPoint(pos);
                }
                Quaternion qua;
                if (rotations.TryGetValue(item, out qua)) {
                    item.rotation = qua;
                }
            }
        }
    }
}
