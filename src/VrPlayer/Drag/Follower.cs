using UnityEngine;
using VrPlayer.Library;

namespace VrPlayer.Drag
{
    public class Follower : MonoBehaviour
    {
        public GameObject leaderObject; // Our leader script object
        private Transform leader; // Our leader script object transform
        private Vector3 deltaPos; // The transformation of the world position to the local leader position
        private Quaternion deltaDirection; // The relative rotation from the Leader world direction to the follower world direction

        // Use this for initialization
        void Start()
        {
            leader = leaderObject.transform;

            // Get our local transform to leader transform
            deltaPos = leader.InverseTransformPoint(this.transform.position);
            // Get the relative direction from the world direction to the leader direction
            deltaDirection = Quaternion.Inverse(transform.rotation) * leader.rotation;

            LogManager.Debug("leader pos = " + leader.position + " active = " + leader.gameObject.activeInHierarchy + " deltaPos = " + deltaPos + " deltaDirection = " + deltaDirection + " current = " + this.transform.position);
        }

        // Update is called once per frame
        void Update()
        {
            // From that local data set, find out where we are in the world
            Vector3 pos = leader.TransformPoint(deltaPos);
            if( (float.IsInfinity(pos.x) == false && float.IsNaN(pos.x) == false) &&
                (float.IsInfinity(pos.y) == false && float.IsNaN(pos.y) == false) &&
                (float.IsInfinity(pos.z) == false && float.IsNaN(pos.z) == false)
            )
            {
                transform.position = pos;

            }
            else
            {
                LogManager.Error("Invalid pos = " + pos + " leader pos = " + leader.position + " name = " + leader.name + " active = " + leader.gameObject.activeInHierarchy + " deltaPos = " + deltaPos);
            }

            Quaternion targetDirect = leader.rotation * Quaternion.Inverse(deltaDirection);

            if( (float.IsInfinity(targetDirect.x) == false && float.IsNaN(targetDirect.x) == false) &&
                (float.IsInfinity(targetDirect.y) == false && float.IsNaN(targetDirect.y) == false) &&
                (float.IsInfinity(targetDirect.z) == false && float.IsNaN(targetDirect.z) == false) &&
                (float.IsInfinity(targetDirect.w) == false && float.IsNaN(targetDirect.w) == false)
            )
            {
                transform.rotation = targetDirect;
            }
            else
            {
                LogManager.Error("Invalid rot = " + targetDirect);
            }
        }
    }
}
