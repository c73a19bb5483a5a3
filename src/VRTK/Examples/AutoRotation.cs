/*
 * Spins the object steadily about an axis in its own space at degPerSec.
 */
namespace VRTK.Examples
{
    using UnityEngine;

    /// <undoc />
    public class AutoRotation : MonoBehaviour
    {
        //初速　回転軸
        /// <undoc />
        [Tooltip("Angular velocity in degrees per seconds")]
        public float degPerSec = 60.0f;
        /// <undoc />
        [Tooltip("Rotation axis")]
        public Vector3 rotAxis = Vector3.up;

        // Use this for initialization
        /// <undoc />
        void Start()
        {
            // The axis is normalized only once, so later changes to rotAxis are used as given.
            rotAxis.Normalize();
        }

        // Update is called once per frame
        void Update()
        {
            // Scaled by frame time, so the speed is per second: at 60 deg/s and 90 fps each frame
            // turns about 0.67 degrees.
            transform.Rotate(rotAxis, degPerSec * Time.deltaTime);
        }
    }
}
