// Stand-in for VRTK: VRTK_SDKManager (the rig's root, its setups and the LoadedSetupChanged event) and VRTK_SDKSetup.
namespace VRTK
{
    using System;
    using UnityEngine;

    /// <summary>
    /// One SDK setup; SDK_Manager reads its object name ("OculusVR...", "GearVR...", "SteamVR...").
    /// </summary>
    public class VRTK_SDKSetup : MonoBehaviour
    {
    }

    /// <summary>
    /// The root of the VR rig: VRTK_DeviceFinder looks the devices up by name below it. With
    /// autoLoadSetup on, the first frame's Start loads the setup of the run's headset (real VRTK loads
    /// it once the VR device is up, after the scene's OnEnable calls); TryLoadSDKSetup loads one at
    /// any time. Either raises LoadedSetupChanged.
    /// </summary>
    public class VRTK_SDKManager : MonoBehaviour
    {
        public struct LoadedSetupChangeEventArgs
        {
            public readonly VRTK_SDKSetup currentSetup;

            public LoadedSetupChangeEventArgs(VRTK_SDKSetup currentSetup)
            {
                this.currentSetup = currentSetup;
            }
        }

        public delegate void LoadedSetupChangeEventHandler(VRTK_SDKManager sender, LoadedSetupChangeEventArgs e);

        private static VRTK_SDKManager s_Instance;

        public static VRTK_SDKManager instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = FindObjectOfType<VRTK_SDKManager>();
                }
                return s_Instance;
            }
        }

        public bool autoLoadSetup = true;
        public VRTK_SDKSetup[] setups = new VRTK_SDKSetup[0];

        public VRTK_SDKSetup loadedSetup { get; private set; }

        public event LoadedSetupChangeEventHandler LoadedSetupChanged;

        public virtual void OnLoadedSetupChanged(LoadedSetupChangeEventArgs e)
        {
            if (LoadedSetupChanged != null)
            {
                LoadedSetupChanged(this, e);
            }
        }

        /// <summary>
        /// Loads the first setup from startIndex on that is present and raises LoadedSetupChanged.
        /// </summary>
        public void TryLoadSDKSetup(int startIndex, bool tryToReinitialize, params VRTK_SDKSetup[] sdkSetups)
        {
            for (int i = Math.Max(0, startIndex); i < sdkSetups.Length; i++)
            {
                VRTK_SDKSetup setup = sdkSetups[i];
                if (setup != null && (tryToReinitialize || setup != loadedSetup))
                {
                    loadedSetup = setup;
                    setup.gameObject.SetActive(true);
                    OnLoadedSetupChanged(new LoadedSetupChangeEventArgs(setup));
                    return;
                }
            }
        }

        protected virtual void Awake()
        {
            if (s_Instance == null)
            {
                s_Instance = this;
            }
        }

        protected virtual void Start()
        {
            if (autoLoadSetup && loadedSetup == null && setups != null)
            {
                // The headset of the run: VRPLAYER_HEADSET begins with the name of the setup it uses (GearVR if not given).
                string headset = (Environment.GetEnvironmentVariable("VRPLAYER_HEADSET") ?? "GearVR").Split(' ')[0];
                TryLoadSDKSetup(0, false, Array.FindAll(setups, setup => setup.name == headset));
            }
        }

        protected virtual void OnDestroy()
        {
            if (s_Instance == this)
            {
                s_Instance = null;
            }
        }
    }
}
