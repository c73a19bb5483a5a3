// Stand-in for VRTK: pointers (VRTK_DestinationMarker, VRTK_Pointer, VRTK_StraightPointerRenderer, VRTK_UIPointer), VRTK_UICanvas, VRTK_InteractableObject.
// No ray is cast: the host and the tests raise the marker and UI pointer events through the On<Event> methods.
namespace VRTK
{
    using UnityEngine;

    public struct DestinationMarkerEventArgs
    {
        public Transform target;
        public Vector3 destinationPosition;
        public VRTK_ControllerReference controllerReference;
    }

    public delegate void DestinationMarkerEventHandler(object sender, DestinationMarkerEventArgs e);

    public class VRTK_DestinationMarker : MonoBehaviour
    {
        public event DestinationMarkerEventHandler DestinationMarkerEnter;
        public event DestinationMarkerEventHandler DestinationMarkerExit;
        public event DestinationMarkerEventHandler DestinationMarkerHover;

        public virtual void OnDestinationMarkerEnter(DestinationMarkerEventArgs e) { if (DestinationMarkerEnter != null) DestinationMarkerEnter(this, e); }
        public virtual void OnDestinationMarkerExit(DestinationMarkerEventArgs e) { if (DestinationMarkerExit != null) DestinationMarkerExit(this, e); }
        public virtual void OnDestinationMarkerHover(DestinationMarkerEventArgs e) { if (DestinationMarkerHover != null) DestinationMarkerHover(this, e); }
    }

    /// <summary>
    /// While enabled, the selection button of the controller's VRTK_ControllerEvents on the same
    /// object raises SelectionButtonPressed/Released with this pointer as sender, as VRTK does.
    /// </summary>
    public class VRTK_Pointer : VRTK_DestinationMarker
    {
        public VRTK_StraightPointerRenderer pointerRenderer;
        public VRTK_ControllerEvents.ButtonAlias selectionButton = VRTK_ControllerEvents.ButtonAlias.TriggerPress;
        public VRTK_ControllerEvents controllerEvents;

        public event ControllerInteractionEventHandler SelectionButtonPressed;
        public event ControllerInteractionEventHandler SelectionButtonReleased;

        private VRTK_ControllerEvents.ButtonAlias m_Subscribed = VRTK_ControllerEvents.ButtonAlias.Undefined;

        public virtual void OnSelectionButtonPressed(ControllerInteractionEventArgs e) { if (SelectionButtonPressed != null) SelectionButtonPressed(this, e); }
        public virtual void OnSelectionButtonReleased(ControllerInteractionEventArgs e) { if (SelectionButtonReleased != null) SelectionButtonReleased(this, e); }

        protected virtual void OnEnable()
        {
            if (controllerEvents == null)
            {
                controllerEvents = GetComponent<VRTK_ControllerEvents>();
            }
            if (controllerEvents != null && selectionButton != VRTK_ControllerEvents.ButtonAlias.Undefined)
            {
                m_Subscribed = selectionButton;
                controllerEvents.SubscribeToButtonAliasEvent(m_Subscribed, true, DoSelectionButtonPressed);
                controllerEvents.SubscribeToButtonAliasEvent(m_Subscribed, false, DoSelectionButtonReleased);
            }
        }

        protected virtual void OnDisable()
        {
            if (controllerEvents != null && m_Subscribed != VRTK_ControllerEvents.ButtonAlias.Undefined)
            {
                controllerEvents.UnsubscribeToButtonAliasEvent(m_Subscribed, true, DoSelectionButtonPressed);
                controllerEvents.UnsubscribeToButtonAliasEvent(m_Subscribed, false, DoSelectionButtonReleased);
            }
            m_Subscribed = VRTK_ControllerEvents.ButtonAlias.Undefined;
        }

        private void DoSelectionButtonPressed(object sender, ControllerInteractionEventArgs e) { OnSelectionButtonPressed(e); }
        private void DoSelectionButtonReleased(object sender, ControllerInteractionEventArgs e) { OnSelectionButtonReleased(e); }
    }

    public class VRTK_StraightPointerRenderer : MonoBehaviour
    {
        private GameObject[] m_PointerObjects;

        /// <summary>No ray is cast, so nothing is ever hit.</summary>
        public virtual RaycastHit GetDestinationHit()
        {
            return default(RaycastHit);
        }

        /// <summary>
        /// The container, cursor and tracer, made on first use as VRTK names them:
        /// "[&lt;object name&gt;]StraightPointerRenderer_Container" under this object, holding the
        /// "..._Cursor" and "..._Tracer" objects.
        /// </summary>
        public virtual GameObject[] GetPointerObjects()
        {
            if (m_PointerObjects == null || m_PointerObjects[0] == null)
            {
                string prefix = "[" + gameObject.name + "]StraightPointerRenderer_";
                GameObject container = new GameObject(prefix + "Container");
                container.transform.SetParent(transform, false);
                GameObject cursor = new GameObject(prefix + "Cursor");
                cursor.transform.SetParent(container.transform, false);
                GameObject tracer = new GameObject(prefix + "Tracer");
                tracer.transform.SetParent(container.transform, false);
                m_PointerObjects = new GameObject[] { container, cursor, tracer };
            }
            return m_PointerObjects;
        }
    }

    public struct UIPointerEventArgs
    {
        public VRTK_ControllerReference controllerReference;
        public bool isActive;
        public GameObject currentTarget;
    }

    public delegate void UIPointerEventHandler(object sender, UIPointerEventArgs e);

    /// <summary>
    /// The element entered becomes hoveringElement until it is exited.
    /// </summary>
    public class VRTK_UIPointer : MonoBehaviour
    {
        public enum ActivationMethods
        {
            HoldButton,
            AlwaysOn = 2
        }

        public ActivationMethods activationMode = ActivationMethods.HoldButton;
        public VRTK_ControllerEvents.ButtonAlias selectionButton = VRTK_ControllerEvents.ButtonAlias.TriggerPress;
        public GameObject hoveringElement;

        public event UIPointerEventHandler UIPointerElementEnter;

        public virtual void OnUIPointerElementEnter(UIPointerEventArgs e)
        {
            hoveringElement = e.currentTarget;
            if (UIPointerElementEnter != null) UIPointerElementEnter(this, e);
        }
    }

    public class VRTK_UICanvas : MonoBehaviour
    {
    }

    public class VRTK_InteractableObject : MonoBehaviour
    {
        private GameObject m_GrabbingObject;

        public virtual void Grabbed(GameObject currentGrabbingObject) { m_GrabbingObject = currentGrabbingObject; }

        public virtual bool IsGrabbed(GameObject grabbedBy = null)
        {
            return m_GrabbingObject != null && (grabbedBy == null || grabbedBy == m_GrabbingObject);
        }
    }
}
