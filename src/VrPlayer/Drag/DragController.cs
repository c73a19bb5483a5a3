/*
 * Base behaviour for drag handles that receive Unity's begin, drag and end drag events. Start
 * records the handle's starting transform and the headset transform, and captures the handle's
 * sibling transforms. BeginFollow reparents those siblings under the handle so they move with it,
 * and EndFollow returns them. Touch feedback plays a haptic pulse, swaps textures and tints the
 * renderer, and the static useOperate and pointerEnter flags are shared by every instance.
 * efficientOperation checks that a proposed position, shifted by the screen offset taken in
 * OnBeginDrag, lies within MAX_DISTANCE of the headset.
 */
using System;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.EventSystems.VrPlayer;
using VrPlayer.UGUI;
using VrPlayer.Library;
using VrPlayer.Front;
using VrPlayer.Common;
using UnityEngine.EventSystems.VrPlayer.Controls;
using VRTK;

namespace VrPlayer.Drag
{
    public class DragController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// World-unit limits: MAX_DISTANCE is the strict upper bound used by efficientOperation,
        /// and MIN_DISTANCE is used by subclasses for the head-to-plane check.
        /// </summary>
        public const float MAX_DISTANCE = 20.0f;
        public const float MIN_DISTANCE = 4.0f;

        [Header("The screen control information")]
        public GameObject screenObject;
        public ScreenType screenMode;

        [Header("The textures of normal and select")]
        public Texture normal;
        public Texture select;
        /// <summary>
        /// Shared by all controllers; while it is true, OnTriggerExit keeps the select texture on.
        /// </summary>
        public static bool useOperate = false;
        public static bool pointerEnter = false;

        private DraggerErrorHandler errorHandler;
        /// <summary>
        /// When false, trigger haptics, texture swaps and the press tint are skipped.
        /// </summary>
        private bool colour = true;
        private Renderer render;

        private Color pressColor = new Color(200 / 255f, 200 / 255f, 1);
        private Vector3 startPosition;
        private Vector3 startScale;
        private Quaternion startRotation;

        private Boo.Lang.List<Transform> followerChilds;
        Transform beginParent = null;
        private Transform headset;
        /// <summary>
        /// True between BeginFollow and EndFollow; OnDisable uses it to detect a handle disabled
        /// during a drag.
        /// </summary>
        private bool setParent = false;

        protected Vector3 screenDeltaPosition = Vector3.zero;
        public virtual void Awake()
        {
            render = GetComponent<Renderer>();
            errorHandler = GetComponentInParent<DraggerErrorHandler>();
        }

        public virtual void OnDestroy() { }
        
        public virtual void OnEnable()
        {
            setParent = false;
            if (normal != null && render != null)
            {
                render.material.mainTexture = normal;
            }
        }

        public virtual void OnDisable()
        {
            if (setParent)
            {
                // Followers are still children of this handle at this point, so the transform is
                // passed to the handler, which moves them back to its parent on a later frame.
                if ( errorHandler )
                {
                    errorHandler.ResumeFollowers(this.transform);
                }
                Debug.Log("[Error] It couldn't resume followers  ");
            }
        }
        public virtual void Start()
        {
            // Followers are captured once here, so siblings added later are never made to follow.
            this.InitFollow();
            startPosition = transform.position;
            startRotation = transform.rotation;
            startScale = transform.localScale;
            headset = VRTK.VRTK_DeviceFinder.DeviceTransform( VRTK.VRTK_DeviceFinder.Devices.Headset );
        }

        public virtual void OnTriggerEnter( Collider other )
        {
            if (colour)
            {
                DeviceInput.ControllerHapticPulse(other.gameObject);
                if (select != null && render != null)
                {
                    render.material.mainTexture = select;
                }
            }
            pointerEnter = true;
        }


        public virtual void OnTriggerExit(Collider other)
        {
            if (colour && !useOperate && normal != null && render != null)
            {
                render.material.mainTexture = normal;
            }
            pointerEnter = false;
        }
        public virtual void OnBeginDrag( PointerEventData eventData )
        {
            useOperate = true;
            if (colour)
            {
                // When colour is true, a Renderer must be present on this object.
                render.material.color = pressColor;
            }
            // Offset from the handle to the screen at drag start; efficientOperation adds it to a
            // pointer position to estimate where the screen centre would land.
            screenDeltaPosition = screenObject.transform.position - transform.position;
        }

        public virtual void OnEndDrag( PointerEventData eventData )
        {
            useOperate = false;
            if (colour)
            {
                // The select texture stays on if the pointer is still over the handle.
                if (!pointerEnter && normal != null)
                {
                    render.material.mainTexture = normal;
                }
                render.material.color = Color.white;
            }
            screenDeltaPosition = Vector3.zero;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        /// <summary>
        /// Restores the world position and rotation and the local scale recorded at Start.
        /// </summary>
        public virtual void ResetElements()
        {
            transform.position = startPosition;
            transform.rotation = startRotation;
            transform.localScale = startScale;
        }
        private void InitFollow()
        {
            this.followerChilds = new Boo.Lang.List<Transform>();
            this.followerChilds.Clear();
            // Every sibling under the handle's parent at Start, excluding the handle itself,
            // becomes a follower.
            this.beginParent = this.transform.parent;
            foreach ( Transform child in this.beginParent )
            {
                if ( child != null && !child.Equals(this.transform) )
                {
                    this.followerChilds.Add( child );
                }
            }
        }

        protected void BeginFollow()
        {
            this.setParent = true;
            foreach ( Transform child in this.followerChilds )
            {
                child.SetParent( this.transform );
            }
        }

        protected void EndFollow()
        {
            this.setParent = false;
            foreach ( Transform child in this.followerChilds )
            {
                child.SetParent( this.beginParent );
            }
        }

        protected Transform GetHeadSet()
        {
            return headset;
        }

        protected Vector3 GetHeadSetForward()
        {
            return headset.forward;
        }

        /// <summary>
        /// For a pointer position (0,0,5), an offset of (0,0,10) and the headset at the origin, the
        /// distance is 15 and the move is accepted; a distance of exactly 20 is rejected.
        /// </summary>
        protected bool efficientOperation(Vector3 pointerPosition)
        {
            float dis = 0f;
            Vector3 virCenter = pointerPosition + screenDeltaPosition;
            dis = Vector3.Distance( virCenter, headset.position);
            LogManager.Debug( "---- virCenter = " + virCenter + " pointerPosition = " + pointerPosition +" dis = " + dis );
            if ( dis < MAX_DISTANCE ) 
            {
                return true;
            }
            return false;
        }
        protected void SetTouchColor (bool colored )
        {
            this.colour = colored;
        }
    }
}
