/*
 * Applies stored screen placements from EnvironmentRuntime to the screen controllers under this
 * object. Start first finds the headset and the ScreenFollowerOriginalEnv on the same object.
 * SetScreenFollowEnv then looks up each named controller child and passes its ScreenIndex to
 * SetScreenAttr. The position array holds two entries per screen index, a position followed by
 * Euler angles, and the scale array holds one entry per index. A placement is applied only if it
 * passes ValidPosition and a scale only if it passes ValidScale; scaling goes through the
 * ScreenResetOriginalParams recorded for the controller's MainScreen, so its attached elements
 * move with it.
 */
using VrPlayer.Library;
using VrPlayer.PlayController;
using UnityEngine;
using VrPlayer.Environment;
using ScreenIndex = VrPlayer.Environment.EnvironmentRuntime.ScreenIndex;
using System;
using VRTK;

namespace VrPlayer.Drag
{
    [RequireComponent(typeof(ScreenFollowerOriginalEnv))]
    public class InitializationScreenAsDatabase : MonoBehaviour
    {
        ScreenFollowerOriginalEnv originalEnv;
        Transform headset;
        const string mainScreenName = "MainScreen";
        const string panelController = "PanelScreenController";
        const string curveController = "CurveScreenController";
        const string sphereController = "SphereScreenController";
        const string hemisphereController = "HemisphereScreenController";
        const string cinemaController = "CinemaScreenController";
        const string browserController = "BrowserScreenController";
        private void SetScreenSize(Transform screenController, Vector3 scale)
        {
            Transform screenObj = null;
            ScreenResetOriginalParams resetParams = null;
            PanelDraggable panelBox = null;
            screenObj = screenController.Find(mainScreenName);
            if (screenObj != null) {
                panelBox = screenObj.GetComponent<PanelDraggable>();
                // Scaling is skipped silently when MainScreen has no PanelDraggable or when
                // ScreenFollowerOriginalEnv has no record for it.
                if (panelBox && originalEnv && originalEnv.screenResetInfos.TryGetValue(panelBox, out resetParams)) {
                    resetParams.SetScreenScale(scale);
                }
            }
            else {
                LogManager.Error(screenController.name + "target couldn't find MainScreen");
            }
        }

       /// <summary>
       /// Panel, curve and cinema accept any non-negative scale. Browser needs x and y strictly
       /// between 0 and 10 and a non-negative z. Every other type, such as sphere and hemisphere,
       /// is always accepted.
       /// </summary>
       private bool ValidScale(ScreenIndex type, Vector3 scale)
        {
            if (type == ScreenIndex.PANEL || type == ScreenIndex.CURVE  || type == ScreenIndex.CINEMA) {
                if ( scale.x >= 0 && scale.y >= 0 && scale.z >= 0)
                    return true;
                return false;
            }
            else if (type == ScreenIndex.BROWSER) {
                if (scale.x > 0 && scale.x < 10 && scale.y > 0 && scale.y < 10 && scale.z >= 0)
                    return true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// For browser, panel, curve and cinema, the point must lie strictly between
        /// DragController.MIN_DISTANCE and MAX_DISTANCE from the headset. Other types accept any
        /// position.
        /// </summary>
        bool ValidPosition(Vector3 pos, ScreenIndex type)
        {
            float dpos = 0;
            if (type == ScreenIndex.BROWSER || type == ScreenIndex.PANEL || type == ScreenIndex.CURVE || type == ScreenIndex.CINEMA) {
                dpos = Vector3.Distance(headset.position, pos);
                if (dpos > DragController.MIN_DISTANCE && dpos < DragController.MAX_DISTANCE)
                    return true;
                return false;
            }
            return true;
        }
        void SetScreenAttr(Transform screen, ScreenIndex type, Vector3[] positions, Vector3[] scales)
        {
            // For a type whose index is 2, the position comes from positions[4], the rotation from
            // positions[5] and the scale from scales[2].
            Vector3 pos = positions[(int)type * 2], rot = positions[(int)type * 2 + 1], scale = scales[(int)type];
            // Rotation is applied only together with an accepted position.
            if (ValidPosition(pos, type)) {
                screen.position = pos;
                screen.eulerAngles = rot;
            }
            if (ValidScale(type, scale)) {
                SetScreenSize(screen, scale);
            }
        }
        void SetScreenFollowEnv()
        {
            Transform root = transform;
            Transform screen = null;
            Vector3[] positions = EnvironmentRuntime.instance.GetScreenPosParamsFromString();
            Vector3[] scales = EnvironmentRuntime.instance.GetScreenSizeParamsFromString();
            // If either array is null, no screen is changed.
            if (positions != null && scales != null) {
                screen = root.Find(panelController);
                if (screen) {
                    SetScreenAttr(screen, ScreenIndex.PANEL, positions, scales);
                }
                screen = root.Find(curveController);
                if (screen) {
                    SetScreenAttr(screen, ScreenIndex.CURVE, positions, scales);
                }
                screen = root.Find(sphereController);
                if (screen) {
                    SetScreenAttr(screen, ScreenIndex.SPHERE, positions, scales);
                }
                screen = root.Find(hemisphereController);
                if (screen) {
                    SetScreenAttr(screen, ScreenIndex.HEMISPHERE, positions, scales);
                }
                screen = root.Find(browserController);
                if (screen) {
                    SetScreenAttr(screen, ScreenIndex.BROWSER, positions, scales);
                }
                screen = root.Find(cinemaController);
                if (screen) {
                    SetScreenAttr(screen, ScreenIndex.CINEMA, positions, scales);
                }
            }
        }

        void Start()
        {
            // The headset must be set before SetScreenFollowEnv runs, since ValidPosition measures
            // distance from it.
            headset = VRTK_DeviceFinder.DeviceTransform(VRTK_DeviceFinder.Devices.Headset);
            originalEnv = GetComponent<ScreenFollowerOriginalEnv>();
            SetScreenFollowEnv();
        }

    }
}
