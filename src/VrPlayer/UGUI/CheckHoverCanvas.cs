namespace VrPlayer.UGUI
{
    using UnityEngine;
    using VRTK;

    /// <summary>
    /// Tells whether a controller's UI pointer is over some part of a canvas.
    /// </summary>
    public static class CheckHoverCanvas
    {
        /// <summary>
        /// True while the UI pointer of either hand hovers the given object or one of its
        /// descendants.
        /// </summary>
        public static bool HoverChild(Transform root)
        {
            if (root == null)
            {
                return false;
            }
            return HoverBy(VRTK_DeviceFinder.GetControllerLeftHand(false), root)
                || HoverBy(VRTK_DeviceFinder.GetControllerRightHand(false), root);
        }

        private static bool HoverBy(GameObject controller, Transform root)
        {
            if (controller == null)
            {
                return false;
            }
            foreach (VRTK_UIPointer pointer in controller.GetComponentsInChildren<VRTK_UIPointer>())
            {
                GameObject hovered = pointer.hoveringElement;
                if (pointer.isActiveAndEnabled && hovered != null && hovered.transform.IsChildOf(root))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
