/*
 * Singleton that defers screen resets to the next Update. ResetCurrentScreen resets only the
 * PanelDraggable entries that are active and enabled, and ResetAllScreens resets every entry. The
 * list is copied from the keys of the required ScreenFollowerOriginalEnv's screenResetInfos on
 * first use and is not refreshed afterwards. Requests made in the same frame are both served in
 * one Update.
 */
using System.Collections.Generic;
using UnityEngine;

using VrPlayer.Environment;

namespace VrPlayer.Drag
{
    [RequireComponent(typeof(ScreenFollowerOriginalEnv))]
    public class DragableReset : MonoBehaviour
    {
        public static DragableReset instance = null;

        private bool resetCurrentScreen = false;
        private bool resetAllScreens = false;

        private List<PanelDraggable> _panelDrags = null;
        private List<PanelDraggable> panelDrags
        {
            get
            {
                if (_panelDrags == null)
                {
                    ScreenFollowerOriginalEnv screenFollower = this.GetComponent<ScreenFollowerOriginalEnv>();
                    // Keys are copied once, so entries added to screenResetInfos later are not
                    // reset.
                    _panelDrags = new List<PanelDraggable>(screenFollower.screenResetInfos.Keys);
                }
                return _panelDrags;
            }
        }

        void Awake()
        {
            if(instance == null)
            {
                instance = this;
            }
            else
            {
                // Only the duplicate component is destroyed; its GameObject remains.
                GameObject.Destroy(this);
            }
        }

        public void ResetCurrentScreen()
        {
            resetCurrentScreen = true;
        }

        public void ResetAllScreens()
        {
            resetAllScreens = true;
        }

        void Update()
        {
            if(resetCurrentScreen == true)
            {
                foreach(PanelDraggable panelDrag in panelDrags)
                {
                    if(panelDrag.isActiveAndEnabled == true)
                    {
                        panelDrag.ResetElements();
                    }
                }
                resetCurrentScreen = false;
            }
            if(resetAllScreens == true)
            {
                foreach(PanelDraggable panelDrag in panelDrags)
                {
                    panelDrag.ResetElements();
                }
                resetAllScreens = false;
            }
        }
    }
}
