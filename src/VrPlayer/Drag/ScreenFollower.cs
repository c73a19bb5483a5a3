/*
 * Each frame, moves this object to follow whichever reference target recorded in the parent
 * ScreenFollowerOriginalEnv is active, and logs an error if more than one is active.
 */
using UnityEngine;
using VrPlayer.Library;

namespace VrPlayer.Drag
{
 
    public class ScreenFollower : MonoBehaviour
    {
        ScreenFollowerOriginalEnv originalEnv;
        // Use this for initialization
        void Start()
        {
            originalEnv = GetComponentInParent<ScreenFollowerOriginalEnv>();
        }

        // Update is called once per frame
        void Update()
        {
            bool checker = false;
            foreach (var item in originalEnv.screenReferInfos.Values) {
                if (item.target.activeInHierarchy) {
                    var toPosition = item.target.transform;
                    // Inverts the offsets stored by ScreenFollowerOriginalEnv, so an unmoved
                    // reference gives back the environment's original pose.
                    transform.position = toPosition.TransformPoint(item.deltaPosition);
                    transform.rotation = toPosition.rotation * Quaternion.Inverse(item.deltaQuater);
                    // Position is already applied before this check, so with two active targets
                    // the later one in enumeration order wins.
                    if (checker) {
                        LogManager.Error("There are two screenReferInfos display ");
                        continue;
                    }
                    checker = true;
                }
            }
        }
    }
}
