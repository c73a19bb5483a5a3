/*
 * Remembers a world pose taken at Start, or one given through SetLocation, and ResetElements moves
 * the object back to it. hasCreated blocks resets before Start has run, so the zero defaults are
 * never applied, and a SetLocation call made before Start is overwritten by Start.
 */
using UnityEngine;
using VrPlayer.Library;

namespace VrPlayer.Drag
{
    public class DraggableObject : MonoBehaviour
    {
        protected Vector3 startPosition;
        protected Quaternion startRotation;

        private bool hasCreated = false;

        public virtual void Start()
        {
            this.startPosition = transform.position;
            this.startRotation = transform.rotation;
            this.hasCreated = true;
        }

        public void SetLocation(Vector3 pos,Quaternion rotation)
        {
            this.startPosition = pos;
            this.startRotation = rotation;
        }

        public virtual void ResetElements()
        {
            if ( this.hasCreated == true )
            {
                LogManager.Debug( "name = " + this.gameObject.name );
                transform.position = startPosition;
                transform.rotation = startRotation;
            }
        }
    }
}
