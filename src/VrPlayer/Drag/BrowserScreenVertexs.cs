/*
 * Reads the local center and size of the object's BoxCollider once in Awake. It turns them into
 * world-space points on that box each time a property is read, so the points follow the
 * transform's current position, rotation and scale. The box collider is switched on only while it
 * is read and ends up disabled, which leaves the MeshCollider as the active one until
 * ChangeToBoxCollider swaps them.
 */
using UnityEngine;

namespace VrPlayer.Drag
{
    public class BrowserScreenVertexs : MonoBehaviour
    {
        private MeshCollider meshCollider;
        private BoxCollider boxCollider;

        /// <summary>
        /// Local-space box values filled in Awake. Both stay zero when there is no BoxCollider, so
        /// every point property then returns the object's own world position.
        /// </summary>
        private Vector3 modelCenter = Vector3.zero;
        private Vector3 modelSize = Vector3.zero;

        public Vector3 middleTopBack
        {
            get
            {
                // Offset of half of (0, y, -z) from the center. For a center of zero and a size of
                // (4, 2, 0.1), the local point is (0, 1, -0.05).
                return transform.TransformPoint(modelCenter + new Vector3(0.0f, modelSize.y, -modelSize.z) * 0.5f);
            }
        }

        public Vector3 middleBottonBack
        {
            get
            {
                // Offset of half of (0, +y, +z) from the center. The same example gives the local
                // point (0, 1, 0.05).
                return transform.TransformPoint(modelCenter + new Vector3(0.0f, modelSize.y, modelSize.z) * 0.5f);
            }
        }

        public Vector3 centerBack(float dir)
        {
            // Leaves out modelCenter and scales the full height by dir. So dir 0.5 gives local (0,
            // y/2, 0), and dir -0.5 gives (0, -y/2, 0).
            return transform.TransformPoint(new Vector3(0.0f, modelSize.y, 0.0f) * dir);
        }

        public Vector3 up
        {
            get
            {
                return transform.up;
            }
        }

        public Vector3 middleTopForward
        {
            get
            {
                // Offset of half of (0, -y, -z) from the center. The same example gives the local
                // point (0, -1, -0.05).
                return transform.TransformPoint(modelCenter + new Vector3(0.0f, -modelSize.y, -modelSize.z) * 0.5f);
            }
        }

        public float halfLength
        {
            get
            {
                // Measures in world space from the box center to the middle of its +x side. For an
                // unscaled object with a width of 4, this is 2 wherever the object stands.
                return Vector3.Distance(transform.TransformPoint(modelCenter), transform.TransformPoint(modelCenter + new Vector3(modelSize.x, 0, 0) * 0.5f));
            }
        }

        public Vector3 size
        {
            get
            {
                // Returns the local, unscaled box size, not a world-space size.
                return modelSize;
            }
        }

        public void ChangeToBoxCollider(bool isBox)
        {
            // Does nothing unless both colliders exist. When both exist, exactly one of them is
            // left enabled.
            if (meshCollider && boxCollider)
            {
                meshCollider.enabled = !isBox;
                boxCollider.enabled = isBox;
            }
        }

        private Vector3[] GetBoxColliderVertexPositions(BoxCollider boxcollider)
        {
            // Indices 0 to 3 are the -y corners and 4 to 7 the +y corners. Each group runs +x+z,
            // -x+z, -x-z, +x-z. The corners use the values cached in Awake, not the collider
            // passed in.
            Vector3[] vertices = new Vector3[8];

            vertices[0] = boxcollider.transform.TransformPoint(modelCenter + new Vector3(modelSize.x, -modelSize.y, modelSize.z) * 0.5f);
            vertices[1] = boxcollider.transform.TransformPoint(modelCenter + new Vector3(-modelSize.x, -modelSize.y, modelSize.z) * 0.5f);
            vertices[2] = boxcollider.transform.TransformPoint(modelCenter + new Vector3(-modelSize.x, -modelSize.y, -modelSize.z) * 0.5f);
            vertices[3] = boxcollider.transform.TransformPoint(modelCenter + new Vector3(modelSize.x, -modelSize.y, -modelSize.z) * 0.5f);
            vertices[4] = boxcollider.transform.TransformPoint(modelCenter + new Vector3(modelSize.x, modelSize.y, modelSize.z) * 0.5f);
            vertices[5] = boxcollider.transform.TransformPoint(modelCenter + new Vector3(-modelSize.x, modelSize.y, modelSize.z) * 0.5f);
            vertices[6] = boxcollider.transform.TransformPoint(modelCenter + new Vector3(-modelSize.x, modelSize.y, -modelSize.z) * 0.5f);
            vertices[7] = boxcollider.transform.TransformPoint(modelCenter + new Vector3(modelSize.x, modelSize.y, -modelSize.z) * 0.5f);

            return vertices;
        }

        private void GetBoxColliderInfo(ref Vector3 center, ref Vector3 size)
        {
            if (boxCollider)
            {
                // Whatever its state before, the box collider is left disabled after its center
                // and size are copied.
                boxCollider.enabled = true;
                center = boxCollider.center;
                size = boxCollider.size;
                boxCollider.enabled = false;
            }
        }

        private void Awake()
        {
            // This must run before any point property is read, since every property depends on the
            // values cached here.
            meshCollider = GetComponent<MeshCollider>();
            boxCollider = GetComponent<BoxCollider>();

            GetBoxColliderInfo(ref modelCenter, ref modelSize);

            Debug.Log("collider size = " + modelSize + " center = " + modelCenter);
        }
    }
}
