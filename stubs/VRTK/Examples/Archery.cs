// Stand-in for VRTK's archery sample: BowAim and Arrow (plain holders used by ArrowNotch).
namespace VRTK.Examples.Archery
{
    using UnityEngine;

    public class BowAim : MonoBehaviour
    {
        public GameObject currentArrow;

        /// <summary>
        /// True while the bow's VRTK_InteractableObject is grabbed.
        /// </summary>
        public bool IsHeld()
        {
            VRTK_InteractableObject interact = GetComponent<VRTK_InteractableObject>();
            return interact != null && interact.IsGrabbed();
        }

        public void SetArrow(GameObject arrow)
        {
            currentArrow = arrow;
        }
    }

    public class Arrow : MonoBehaviour
    {
        public bool nocked;
        public GameObject arrowHolder;

        public void SetArrowHolder(GameObject holder)
        {
            arrowHolder = holder;
            arrowHolder.SetActive(false);
        }

        public void OnNock()
        {
            nocked = true;
        }
    }
}
