namespace VRTK.Examples.Archery
{
    using UnityEngine;

    /// <undoc />
	public class BowHandle : MonoBehaviour
	{
        /// <undoc />
		[HideInInspector] public Transform nockSide;
        /// <undoc />
        public Transform arrowNockingPoint;
        /// <undoc />
		public BowAim aim;
	}
}
