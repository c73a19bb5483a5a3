/*
 * Adjusts the settings panel layout once at startup. It hides the child named DownloadSetting and
 * raises the two clear-record children by 100 local units each. All three children must exist
 * directly under this transform, because the results of Find are used without null checks.
 */
using UnityEngine;

#pragma warning disable 114

//-------------------------------------------------------Description  --------------------------------------------------------
// Control the Setting panel display and disappear
//-------------------------------------------------------Description  --------------------------------------------------------

namespace VrPlayer.UGUI
{
    public class BrowserSettingSwitch : MonoBehaviour
    {
        //-----------------------------------------------including market variables  -------------------------------------------
        const string            setStr = "DownloadSetting";
        const string            clrBrowseStr = "DeleteBrowseContent";
        const string            clrDownloadStr = "DeleteDownloadContent"; 

        //-----------------------------------------------including market variables  ---------------------------------------------

        //-------------------------------------------------------Logic    -------------------------------------------------
        void Start()
        {
            Vector3 pos = Vector3.zero;
            Transform child = null;

            // Option file 
            child = transform.Find(setStr);
            // Only deactivated, not destroyed, so other code can still show it again.
            child.gameObject.SetActive(false);

            // Clear browser record records
            child = transform.Find(clrBrowseStr);
            pos = child.localPosition;
            // Only y changes; x and z are kept. A child at local y 20 ends up at 120. Since Start
            // runs once, the shift is applied once per component instance.
            child.localPosition = new Vector3(pos.x, pos.y + 100, pos.z);

            // Clear download record records
            child = transform.Find(clrDownloadStr);
            pos = child.localPosition;
            child.localPosition = new Vector3(pos.x, pos.y + 100, pos.z);
        }
        //-------------------------------------------------------Logic   ------------------------------------------------------
    }
}
