/*
 * Tracks which VR SDK setup VRTK has loaded and reacts to it. OnEnable subscribes to
 * VRTK_SDKManager's LoadedSetupChanged event. Each change that has a current setup sets hasSetup,
 * maps the setup name to a PlatformDeviceType and shows the configured prefab, either by
 * activating a scene object or, when isPrefab is set, by instantiating a copy. OnDestroy reverses
 * this, except while the application is quitting.
 */
using UnityEngine;
using System;
using VrPlayer.Library;
using VRTK;
using UnityEngine.XR;


namespace VrPlayer.SDK
{
    /// <summary>
    /// Singleton.
    /// Manage what SDK has been actived
    /// </summary>
    public class SDK_Manager : MonoBehaviour
    {

        /// <summary>
        /// A first-wins singleton set in Awake; later copies remove their own component.
        /// </summary>
        public static SDK_Manager instance = null;

        [HideInInspector]
        public bool hasSetup = false;

        public GameObject prefab;
        public bool isPrefab = false;
        public PlatformDeviceType platformDevice = PlatformDeviceType.INVALID;
        GameObject m_PrefabInstance;

        /// <summary>
        /// Indicates whether the application is being quit.
        /// </summary>
        bool applicationQuit = false;

        const string htcManufacturer = "htc";
        const string oculusManufacturer = "oculus";

        protected virtual void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Destroy(this);
            }

            if (prefab == null)
            {
                LogManager.Error("[Error] prefab wasn't be set");
            }
        }

        private void OnDestroy()
        {
            // If the application or editor is quitting, simply ignore the OnDestroy event.
            if (applicationQuit)
            {
                return;
            }

            // With isPrefab false the prefab is a scene object and is only hidden; otherwise the
            // copy made in LoadedSetupChanged is destroyed.
            if (!isPrefab)
            {
                prefab.SetActive(false);
            }
            else if (m_PrefabInstance != null)
            {
                Destroy(m_PrefabInstance);
                m_PrefabInstance = null;
            }
        }

        private void OnApplicationQuit()
        {
            applicationQuit = true;
        }

        private void OnEnable()
        {
            //sets up manager when the SDKManager loads the current SDK loaded.
            if (VRTK_SDKManager.instance != null)
            {
                VRTK_SDKManager.instance.LoadedSetupChanged += LoadedSetupChanged;
            }
        }


        private void OnDisable()
        {
            if (VRTK_SDKManager.instance != null)
            {
                VRTK_SDKManager.instance.LoadedSetupChanged -= LoadedSetupChanged;
            }
        }

        private void LoadedSetupChanged(VRTK_SDKManager sender, VRTK_SDKManager.LoadedSetupChangeEventArgs e)
        {
            string setupName = string.Empty;

            // Unity's object-to-bool conversion is false for a null or destroyed setup, so an
            // unload leaves the state and the prefab untouched.
            if(e.currentSetup)
            {
                setupName = e.currentSetup.name;
                if (!string.IsNullOrEmpty(setupName))
                {
                    hasSetup = true;
                    // Names are matched by prefix. A SteamVR setup counts as Vive only when
                    // XRDevice.model contains "htc" in any letter case. Other SteamVR headsets and
                    // unknown prefixes keep the previous platformDevice, which starts as INVALID.
                    if (setupName.StartsWith("OculusVR"))
                    {
                        platformDevice = PlatformDeviceType.OCULUS_RIFT;
                    }
                    else if (setupName.StartsWith("GearVR"))
                    {
                        platformDevice = PlatformDeviceType.OCULUS_GEAR;
                    }
                    else if (setupName.StartsWith("SteamVR") && XRDevice.model.ToLower().Contains(htcManufacturer))
                    {
                        platformDevice = PlatformDeviceType.STEAM_VIVE;
                    }
                }

                if(prefab != null)
                {
                    if (isPrefab)
                    {
                        // Each setup change with isPrefab set makes a new copy and stores it in
                        // m_PrefabInstance.
                        m_PrefabInstance = Instantiate(prefab);
                        m_PrefabInstance.SetActive(true);
                    }
                    else
                    {
                        if (!prefab.activeSelf)
                        {
                            prefab.SetActive(true);
                        }
                    }
                }
            }
           
        }
    }

}
