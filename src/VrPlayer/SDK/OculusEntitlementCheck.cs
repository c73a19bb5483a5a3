/*
 * Gates the app on the Oculus platform entitlement check. Start initializes the platform
 * asynchronously and asks whether the user is entitled to the app. On success the enabler object
 * is activated; on error a notice is shown for eight seconds and then the application quits.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Oculus.Platform;

namespace VrPlayer.SDK
{
    /// <summary>
    /// Checks that the user is entitled to run the application and quits otherwise.
    /// </summary>
    public class OculusEntitlementCheck : MonoBehaviour
    {
        public GameObject extraNotice;
        public GameObject enabler;

        private void Start()
        {
            Debug.Log("EntitlementCheckInit Start");
            Core.AsyncInitialize(null);
            Entitlements.IsUserEntitledToApplication().OnComplete(EntitlementCheckInit);
        }

        /// <summary>
        /// Runs when the check completes. If enabler is null, a successful check activates nothing.
        /// </summary>
        private void EntitlementCheckInit(Message msg)
        {
            Debug.Log("EntitlementCheckInit msg.IsError = " + msg.IsError);
            if (msg.IsError)
            {
                StartCoroutine(WaitForWarningShow(msg));
            }
            else if (enabler != null)
            {
                enabler.SetActive(true);
            }
        }

        private IEnumerator WaitForWarningShow(Message msg)
        {
            if (extraNotice != null)
            {
                // The notice object must carry a UI Text component, or GetComponent returns null
                // here.
                extraNotice.GetComponent<Text>().text = " User is NOT entitled ";
                extraNotice.SetActive(true);
            }
            // Waits so the notice stays readable before the quit.
            yield return new WaitForSeconds(8f);
            Debug.Log("msg = " + msg + " User is NOT entitled ");
            NowQuit();
        }

        private void NowQuit()
        {
            UnityEngine.Application.Quit();
        }
    }
}
