/*
 * Moves the object one unit along its own up axis, once, at start.
 */
using UnityEngine;

public class TranslateTest : MonoBehaviour {
    // Use this for initialization
    void Start () {
        transform.Translate(Vector3.up);
    }
}
