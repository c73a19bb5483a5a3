/*
 * Recovers children left under a transform when a drag is interrupted. ResumeFollowers stores the
 * transform, and on the next frame whose number is a multiple of ten, Update moves all of that
 * transform's children up to its parent and clears it. A second call made before then replaces the
 * first target.
 */
using UnityEngine;

namespace VrPlayer.Drag
{
    public class DraggerErrorHandler : MonoBehaviour
    {
        private Transform m_ErrorFollower;

        void InneralResumeFollower()
        {
            if ( m_ErrorFollower )
            {
                Transform parant = m_ErrorFollower.parent;
                // The child count is read once because each reparenting removes a child.
                int index = m_ErrorFollower.childCount;
                for ( int i = 0; i < index; ++i )
                {
                    // Index 0 is taken every time because moving a child out shifts the remaining
                    // children down.
                    m_ErrorFollower.GetChild(0).SetParent( parant );
                }
                m_ErrorFollower = null;
            }
        }

        void Update()
        {
            if( (Time.frameCount % 10 == 0) && m_ErrorFollower != null  )
            {
                this.InneralResumeFollower();
            }
        }
        public void ResumeFollowers(Transform target )
        {
            m_ErrorFollower = target;
        }
    }
}
