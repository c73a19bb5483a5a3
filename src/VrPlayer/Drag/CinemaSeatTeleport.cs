/*
 * Lets the viewer point at a cinema seat with a VRTK pointer and move the whole cinema so that
 * seat sits under the headset. While the component is enabled, each pointer's enter and exit
 * events swap the hovered chair's renderers between the selected and normal materials and record
 * the hovered chair. A click registered through InputCommon then shifts this object by the offset
 * between headset and chair plus a fixed drop. Disabling unhooks the pointers, turns the chair
 * colliders off, restores any highlighted renderers and forgets the hovered chair.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VrPlayer.Input;
using VRTK;

namespace VrPlayer.Drag
{
    public class CinemaSeatTeleport : MonoBehaviour
    {
        /// <summary>
        /// The normal material's color is changed on enable and disable, so every renderer using
        /// that material changes with it.
        /// </summary>
        public Material normal;
        public Material selected;
        /// <summary>
        /// Set while a chair is highlighted and cleared when it is left or on enable.
        /// </summary>
        public bool hoverChair;

        private Transform headset;
        private Transform m_HoverChairTransform;

        /// <summary>
        /// Added to the headset-to-chair offset, so the chosen chair ends 2 units straight below
        /// the headset.
        /// </summary>
        private readonly Vector3 headsetDeltaPos = 2 * Vector3.down;

        public const string chairStr = "chair";
        public const string armLStr = "armrest_L";
        public const string armRStr = "armrest_R";
        public const string seatStr = "seat";

        private List<MeshCollider> m_ChairColliders = new List<MeshCollider>();
        private List<MeshRenderer> m_HoverRenderers = new List<MeshRenderer>();
        private List<VRTK_Pointer> m_Pointers = new List<VRTK_Pointer>();

        private Color initializeColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        private Color selectedColor = Color.white;

        private void Awake()
        {
            // The click handler is registered once here rather than on each enable, and it acts
            // only when a hovered chair is recorded.
            InputCommon.RegisterClickEvent(SetChairHandler);

            // Pointers are collected once, inactive ones included, so only the pointers present at
            // Awake are hooked.
            VRTK_SDKManager.instance.transform.GetComponentsInChildren<VRTK_Pointer>(true, m_Pointers);

            headset = VRTK_DeviceFinder.HeadsetTransform();
            GetComponentsInChildren<MeshCollider>(true, m_ChairColliders);
        }

        private void OnDestroy()
        {
            m_ChairColliders.Clear();
            m_HoverRenderers.Clear();

            m_Pointers.Clear();
        }

        private void OnEnable()
        {
            foreach (VRTK_Pointer pointer in m_Pointers)
            {
                // Each enable adds the handlers again. OnDisable removes them with new delegates,
                // which match because they use the same target and method.
                pointer.DestinationMarkerEnter += new DestinationMarkerEventHandler(EnterChairHandler);
                pointer.DestinationMarkerExit += new DestinationMarkerEventHandler(ExitChairHandler);
            }

            if (normal)
            {
                normal.color = selectedColor;
            }

            // The chairs need their colliders on so the pointer can hit them.
            foreach (MeshCollider seat in m_ChairColliders)
            {
                seat.enabled = true;
            }

            hoverChair = false;
        }

        private void OnDisable()
        {
            foreach (VRTK_Pointer pointer in m_Pointers)
            {
                pointer.DestinationMarkerEnter -= new DestinationMarkerEventHandler(EnterChairHandler);
                pointer.DestinationMarkerExit -= new DestinationMarkerEventHandler(ExitChairHandler);
            }

            if (normal)
            {
                normal.color = initializeColor;
            }

            foreach (MeshCollider seat in m_ChairColliders)
            {
                seat.enabled = false;
            }

            // Renderers still highlighted get the normal material back, so no chair stays marked
            // after disable.
            if (m_HoverRenderers.Count > 0)
            {
                foreach (MeshRenderer r in m_HoverRenderers)
                {
                    r.material = normal;
                }

                m_HoverRenderers.Clear();
            }
            m_HoverChairTransform = null;
        }

        /// <summary>
        /// Maps a pointer hit to a chair root under this object. A name starting with "chair" is
        /// the chair itself, while armrest_L, armrest_R and seat map to their parent. Anything
        /// else, or a target outside this hierarchy, gives null. For example, a hit on "seat" under
        /// "chair_12" returns chair_12.
        /// </summary>
        private Transform GetChair(Transform target)
        {
            Transform chairT = null;
            string targetName = string.Empty;

            //hit chair or arm or seat
            if (target && target.IsChildOf(transform))
            {
                targetName = target.name;
                if (!string.IsNullOrEmpty(targetName))
                {
                    if (targetName.StartsWith(chairStr) || targetName.Equals(armLStr) || targetName.Equals(armRStr) || targetName.Equals(seatStr))
                    {
                        if (!targetName.StartsWith(chairStr))
                        {
                            chairT = target.parent;
                        }
                        else
                        {
                            chairT = target;
                        }
                    }
                }
            }

            return chairT;
        }

        private void ExitChairHandler(object sender, DestinationMarkerEventArgs e)
        {
            Transform chairT = GetChair(e.target);

            if (chairT)
            {
                // Materials are restored only when the exit is from a chair part.
                if (m_HoverRenderers != null && m_HoverRenderers.Count > 0)
                {
                    foreach (MeshRenderer r in m_HoverRenderers)
                    {
                        r.material = normal;
                    }

                    m_HoverRenderers.Clear();
                    hoverChair = false;
                }
            }

            // The hovered chair is cleared on every exit, so a click after leaving any target does
            // nothing.
            m_HoverChairTransform = null;
        }

        private void EnterChairHandler(object sender, DestinationMarkerEventArgs e)
        {
            Transform chairT = GetChair(e.target);

            if (chairT)
            {
                // Unity refills the list with this chair's renderers, replacing what it held
                // before.
                chairT.GetComponentsInChildren<MeshRenderer>(true, m_HoverRenderers);
                foreach (MeshRenderer r in m_HoverRenderers)
                {
                    r.material = selected;
                }
                hoverChair = true;

                m_HoverChairTransform = chairT;
            }
        }

        private void SetChairHandler(object sender, ControllerInteractionEventArgs e)
        {
            Vector3 deltaPos = Vector3.zero;

            // Without a hovered chair the click leaves the cinema where it is.
            if (m_HoverChairTransform)
            {
                // With the headset at (0, 1.7, 0) and the chair at (3, 0.5, 5), the offset becomes
                // (-3, -0.8, -5). Moving by that puts the chair at (0, -0.3, 0).
                deltaPos = headset.position - m_HoverChairTransform.position;
                deltaPos += headsetDeltaPos;
                transform.position += deltaPos;
            }
        }
    }
}
