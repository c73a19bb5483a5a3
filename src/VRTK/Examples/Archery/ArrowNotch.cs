/*
 * Nocks an arrow when a grabbed notch touches a held bow. On trigger contact, the child Arrow
 * moves under the bow's nocking point and a new copy of the notch becomes the arrow's holder. The
 * bow's aim then receives the arrow and this notch is destroyed.
 */
namespace VRTK.Examples.Archery
{
    using UnityEngine;

    /// <undoc />
	public class ArrowNotch : MonoBehaviour
	{
		private GameObject arrow;
		private VRTK_InteractableObject interactableObject;

		private void Start()
		{
			arrow = transform.Find("Arrow").gameObject;
			interactableObject = GetComponent<VRTK_InteractableObject>();
		}

		private void OnTriggerEnter(Collider collider)
		{
			BowHandle bowHandle = collider.GetComponentInParent<BowHandle>();
			if (bowHandle != null && interactableObject != null && bowHandle.aim.IsHeld() && interactableObject.IsGrabbed())
			{
				bowHandle.nockSide = collider.transform;
				// Reparenting comes first, so the arrow outlives Destroy and is left out of the
				// copy that Instantiate makes.
				arrow.transform.SetParent(bowHandle.arrowNockingPoint);
				CopyNotchToArrow();
				collider.GetComponentInParent<BowAim>().SetArrow(arrow);
				Destroy(gameObject);
			}
		}

		private void CopyNotchToArrow()
		{
			GameObject copy = Instantiate(gameObject, transform.position, transform.rotation);
			// Keeps the original name instead of the one Instantiate suffixes with (Clone).
			copy.name = name;
			arrow.GetComponent<Arrow>().SetArrowHolder(copy);
			arrow.GetComponent<Arrow>().OnNock();
		}
	}
}
