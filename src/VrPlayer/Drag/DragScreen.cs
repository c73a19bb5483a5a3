/*
 * Declares the screen shapes a video can be shown on and DeltaTransform, a position and rotation
 * change paired with its target object.
 */
using UnityEngine;
namespace VrPlayer.Drag
{
    public enum ScreenType
    {
        Screen_Plane,           //平面
        Screen_Sphere,          //完整球面
        Screen_Hemisphere,      //半球面
        Screen_Camber,          //弧面
        Screen_Cinema,          //影院

    }

    public struct DeltaTransform
    {
        public Vector3 deltaPosition;
        public Quaternion deltaQuater;
        public GameObject target;
    }
}
