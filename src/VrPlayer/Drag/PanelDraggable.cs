/*
 * Gives a screen panel a ResetElements action that restores the placement recorded for it in
 * ScreenFollowerOriginalEnv.instance, doing nothing if no instance or record exists.
 */
using UnityEngine;

namespace VrPlayer.Drag
{
    public class PanelDraggable : MonoBehaviour
    {
        public virtual void ResetElements()
        {
            ScreenResetOriginalParams screenParams = null;
            ScreenFollowerOriginalEnv originalEnv = ScreenFollowerOriginalEnv.instance;
            if (originalEnv != null && originalEnv.screenResetInfos.TryGetValue(this, out screenParams)) {
                if (screenParams != null) {
                    screenParams.ResetElements();
                }
            }
        }
    }
}
