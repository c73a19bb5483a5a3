/*
 * Once each time it is enabled, turns the cinema about a vertical axis through the headset. The
 * turn makes the reverse of the MainScreen child's forward direction point the way the viewer is
 * looking on the ground plane. Both directions are flattened to X/Z before a signed angle is
 * measured. Turns of one degree or less are skipped.
 */
using UnityEngine;

namespace VrPlayer.Drag
{
    public class CinemaDirection : MonoBehaviour
    {
        private Transform headset;
        private Transform cinema;

        private const string screenStr = "MainScreen";

        private void Awake()
        {
            headset = VRTK.VRTK_DeviceFinder.HeadsetTransform();
            // transform.Find searches only below this transform, so MainScreen must be a child, or
            // a path, under it.
            cinema = transform.Find(screenStr);
        }

        Vector2 IgnoreY(Vector3 vec)
        {
            return new Vector2(vec.x, vec.z);
        }

        Vector2 horHead
        {
            get
            {
                return IgnoreY(headset.forward);
            }
        }

        Vector2 horCinema
        {
            get
            {
                return -IgnoreY(cinema.forward);
            }
        }

        float angle
        {
            get
            {
                return VectorAngle(horCinema, horHead);
            }
        }

        float VectorAngle(Vector2 from, Vector2 to)
        {
            float angle;
            // The Vector2 values widen to Vector3 with z = 0, so only the z of the cross product
            // can be nonzero, and its sign tells which side "to" lies on.
            Vector3 cross = Vector3.Cross(from, to);
            angle = Vector2.Angle(from, to);
            // For from (1,0) (world +x) and to (0,1) (world +z), cross.z is 1 and the result is
            // -90. Rotating about up by -90 turns +x onto +z.
            return cross.z > 0 ? -angle : angle;
        }

        void OnEnable()
        {
            if (Mathf.Abs(angle) > 1f)
            {
                transform.RotateAround(headset.position, Vector3.up, angle);
            }
        }
    }
}
