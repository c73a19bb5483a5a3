/*
 * A single shared instance that, on Start, records the original state of every PanelDraggable
 * under it. It also records the offset between this object and each child's "Reference" transform.
 * It then enables InitializationScreenAsDatabase, which reads screenResetInfos. Any later instance
 * destroys its own component instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace VrPlayer.Drag
{

    public class ScreenFollowerOriginalEnv :MonoBehaviour
    {
        public static ScreenFollowerOriginalEnv instance = null;
        const string mainScreenReferenceName = "Reference";
        const string mainScreenName = "MainScreen";
        const string cinemaName = "CinemaScreenController";
        public Dictionary<PanelDraggable, ScreenResetOriginalParams> screenResetInfos = new Dictionary<PanelDraggable, ScreenResetOriginalParams>();
        /// <summary>
        /// Keyed by direct child name; only the first child with a given name is kept.
        /// </summary>
        public Dictionary<string, DeltaTransform> screenReferInfos = new Dictionary<string, DeltaTransform>();
        public readonly Vector3 cinemaDeltaDefault = new Vector3(0, 0, -13.5f);

        private void Start()
        {
            
            List<PanelDraggable> panels = new List<PanelDraggable>();
            Transform root = transform;
            ScreenResetOriginalParams screenParams = null;
            if (instance == null) {
                instance = this;
                root.GetComponentsInChildren(true, panels);
                DeltaTransform deltaTransform;
                foreach (PanelDraggable child in panels) {
                    if (!screenResetInfos.ContainsKey(child)) {
                        screenParams = new ScreenResetOriginalParams(child.transform);
                        screenResetInfos.Add(child, screenParams);
                    }
                }

                foreach (Transform child in root) {
                    // Skips a child that shares this object's name.
                    if (!child.name.Equals(transform.name)) {
                        Transform screenTemp = child.Find(mainScreenReferenceName);
                        if (screenTemp != null) {
                            // The delta stores this object's position in the reference's local
                            // space, plus the rotation that takes this object's rotation to the
                            // reference's. ScreenFollower inverts both.
                            deltaTransform.deltaPosition = screenTemp.InverseTransformPoint(transform.position);
                            deltaTransform.deltaQuater = Quaternion.Inverse(transform.rotation) * screenTemp.rotation;
                            deltaTransform.target = screenTemp.gameObject;
                            if (!screenReferInfos.ContainsKey(child.name))
                                screenReferInfos.Add(child.name, deltaTransform);
                        }
                    }
                }
                // The cinema entry keeps its rotation delta, but its position delta is replaced by
                // (0, 0, -13.5).
                if (screenReferInfos.ContainsKey(cinemaName)) {
                    deltaTransform = screenReferInfos[cinemaName];
                    deltaTransform.deltaPosition = cinemaDeltaDefault;
                    // DeltaTransform is a value type, so the edited copy must be written back.
                    screenReferInfos[cinemaName] = deltaTransform;
                }
                GetComponent<InitializationScreenAsDatabase>().enabled = true;
            }
            else {
                Destroy(this);
            }
        }
    }
}
