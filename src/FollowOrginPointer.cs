/*
 * Keeps this object's position and rotation matched every frame to the pointer origin of a
 * VRTK_StraightPointerRenderer found on this object or a parent.
 */
using UnityEngine;
using VRTK;

public class FollowOrginPointer : MonoBehaviour
{
    private VRTK_StraightPointerRenderer pointerScript = null;
    void Start()
    {
        pointerScript = GetComponentInParent<VRTK_StraightPointerRenderer>();
        if (pointerScript == null)
        {
            VrPlayer.Library.LogManager.Error("[FollowOrginPointer] couldn't fine VRTK_Pointer script on parent ");
            return;
        }
    }

    void Update()
    {
        if (pointerScript == null)
            return;
        // Element 0 of GetPointerObjects is used as the origin; when it is null the object keeps
        // its last pose that frame.
        Transform pointerOrigin = (pointerScript.GetPointerObjects()[0] != null) ? pointerScript.GetPointerObjects()[0].transform : null;
        if (pointerOrigin != null)
        {
            this.transform.position = pointerOrigin.position;
            this.transform.eulerAngles = pointerOrigin.eulerAngles;
        }
    }
}
