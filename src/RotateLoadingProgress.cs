/*
 * Spins the attached object steadily around its forward axis every frame, the usual way to animate
 * a loading indicator.
 */
using UnityEngine;


public class RotateLoadingProgress : MonoBehaviour
{
    //-----------------------------------------------including market variables  -------------------------------------------


    //-----------------------------------------------including market variables  ---------------------------------------------

    //-------------------------------------------------------Logic    -------------------------------------------------
    void Update()
    {
        // Scaling by deltaTime keeps the speed per second the same at any frame rate; at 60 fps
        // each frame turns 9 degrees.
        transform.Rotate(Vector3.forward, -540.0f * Time.deltaTime); // Rotate -540deg per second
    }
    //-------------------------------------------------------Logic   ------------------------------------------------------
}
