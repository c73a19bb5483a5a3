/*
 * Tracks which of six screen rigs is active and saves their placement into the user setting
 * record. Awake registers a single instance and caches each rig's "Reference" and "MainScreen"
 * children. Update checks every 20 frames which rig is active and writes its name into
 * EnvironmentVariable.screenType. When the application pauses, SaveEnvironment turns the reference
 * poses and screen scales into comma-joined strings, copies them into EnvironmentVariable, and
 * writes them with paths, screen type and volume to the first settings record. GetInfoFromString
 * turns such strings back into Vector3 arrays for callers.
 */
using System;
using System.Globalization;
using UnityEngine;
using VrPlayer.DatabaseHelper;
using VrPlayer.PlayController;
using VrPlayer.Front;

namespace VrPlayer.Environment
{
    /// <summary>
    /// All six rig transforms must be assigned in the inspector, because Awake calls Find on each
    /// of them.
    /// </summary>
    public class EnvironmentRuntime : MonoBehaviour
    {
        const string referenceStr = "Reference";
        const string mainScreenStr = "MainScreen";

        /// <summary>
        /// Holds the first instance; a later instance removes itself in Awake and leaves this
        /// unchanged.
        /// </summary>
        public static EnvironmentRuntime instance = null;

        /// <summary>
        /// Member names are the screen type strings stored in settings, and their order matches the
        /// order in which the info strings list the rigs.
        /// </summary>
        public enum ScreenIndex { PANEL, CURVE, HEMISPHERE, SPHERE, BROWSER, CINEMA };

        public Transform panel;
        public Transform curve;
        public Transform sphere;
        public Transform hemisphere;
        public Transform browser;
        public Transform cinema;

        /// <summary>
        /// Pose anchors read by GetScreenPosInfo, one per rig.
        /// </summary>
        Transform panelReferance = null;
        Transform curveReferance = null;
        Transform sphereReferance = null;
        Transform hemisphereReferance = null;
        Transform browserReferance = null;
        Transform cinemaReferance = null;
        /// <summary>
        /// Screen objects whose localScale GetScreenSizeInfo records, one per rig.
        /// </summary>
        Transform panelScreen = null;
        Transform curveScreen = null;
        Transform sphereScreen = null;
        Transform hemisphereScreen = null;
        Transform browserScreen = null;
        Transform cinemaScreen = null;
        /// <summary>
        /// Expected vector counts when parsing: one scale per rig gives 6, and a position plus
        /// Euler angles per rig gives 12.
        /// </summary>
        const int sizeInfoLength = 6;
        const int posInfoLength = 12;
        /// <summary>
        /// Vectors are written with three decimals, e.g. (1.000, 2.500, -0.250).
        /// </summary>
        const string vectorFormat = "F3";
        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Library.LogManager.Error("Create EnvironmentRuntime twice ");
                // Only this component is destroyed, and the return skips the child lookups, so the
                // duplicate never caches transforms.
                Destroy(this);
                return;
            }

            // Transform.Find with a plain name searches direct children only and returns null if
            // none matches; a null here shows up later as an exception in the Get*Info methods.
            panelReferance = panel.Find(referenceStr);
            curveReferance = curve.Find(referenceStr);
            sphereReferance = sphere.Find(referenceStr);
            hemisphereReferance =hemisphere.Find(referenceStr);
            browserReferance = browser.Find(referenceStr);
            cinemaReferance = cinema.Find(referenceStr);

            panelScreen = panel.Find(mainScreenStr);
            curveScreen = curve.Find(mainScreenStr);
            sphereScreen = sphere.Find(mainScreenStr);
            hemisphereScreen = hemisphere.Find(mainScreenStr);
            browserScreen = browser.Find(mainScreenStr);
            cinemaScreen = cinema.Find(mainScreenStr);
        }

        void Update()
        {
            // Checking only every 20th frame means screenType can lag a rig change by up to 19
            // frames.
            if(Time.frameCount %20 == 0)
            {
                // The checks run in a fixed priority, so if several rigs are active the first one
                // in this chain wins. PANEL is reported whenever none of the other five is active,
                // whether or not the panel itself is.
                if (sphere.gameObject.activeInHierarchy)
                {
                    EnvironmentVariable.screenType = ScreenIndex.SPHERE.ToString();
                }
                else if (curve.gameObject.activeInHierarchy)
                {
                    EnvironmentVariable.screenType = ScreenIndex.CURVE.ToString();
                }
                else if (hemisphere.gameObject.activeInHierarchy)
                {
                    EnvironmentVariable.screenType = ScreenIndex.HEMISPHERE.ToString();
                }
                else if (browser.gameObject.activeInHierarchy)
                {
                    EnvironmentVariable.screenType = ScreenIndex.BROWSER.ToString();
                }
                else if(cinema.gameObject.activeInHierarchy)
                {
                    EnvironmentVariable.screenType = ScreenIndex.CINEMA.ToString();
                }
                else
                {
                    EnvironmentVariable.screenType = ScreenIndex.PANEL.ToString();
                }
            }  
        }

        string GetScreenPosInfo()
        {
            string screenPos = string.Empty;

            // Output order is panel, curve, hemisphere, sphere, browser, cinema, with position
            // then Euler angles for each. The vectors are joined by commas with no trailing comma,
            // giving twelve parenthesised vectors to match posInfoLength.
            screenPos = string.Format("{0},{1},",panelReferance.position.ToString(vectorFormat),panelReferance.eulerAngles.ToString(vectorFormat));
            screenPos += string.Format("{0},{1},",curveReferance.position.ToString(vectorFormat), curveReferance.eulerAngles.ToString(vectorFormat));
            screenPos += string.Format("{0},{1},", hemisphereReferance.position.ToString(vectorFormat), hemisphereReferance.eulerAngles.ToString(vectorFormat));
            screenPos += string.Format("{0},{1},", sphereReferance.position.ToString(vectorFormat), sphereReferance.eulerAngles.ToString(vectorFormat));
            screenPos += string.Format("{0},{1},",browserReferance.position.ToString(vectorFormat), browserReferance.eulerAngles.ToString(vectorFormat));
            screenPos += string.Format("{0},{1}", cinemaReferance.position.ToString(vectorFormat), cinemaReferance.eulerAngles.ToString(vectorFormat));

            return screenPos;
        }

        string GetScreenSizeInfo()
        {
            string defaultSize = string.Empty;

            // Same rig order as GetScreenPosInfo, one localScale per rig, so six vectors to match
            // sizeInfoLength.
            defaultSize = string.Format("{0},", panelScreen.localScale.ToString(vectorFormat));
            defaultSize += string.Format("{0},", curveScreen.localScale.ToString(vectorFormat));
            defaultSize += string.Format("{0},", hemisphereScreen.localScale.ToString(vectorFormat));
            defaultSize += string.Format("{0},", sphereScreen.localScale.ToString(vectorFormat));
            defaultSize += string.Format("{0},",browserScreen.localScale.ToString(vectorFormat));
            defaultSize += string.Format("{0}", cinemaScreen.localScale.ToString(vectorFormat));

            return defaultSize;
        }

        void SaveEnvironment()
        {
            // Needs an existing first record; the paths are copied from the shared
            // EnvironmentVariable fields.
            UserSettingRecord record = DatabaseHelper.DatabaseHelper.UserSetting_GetFirstRecord();

            record.DefaultPath = EnvironmentVariable.defaultPath;
            record.DownloadPath = EnvironmentVariable.downloadPath;
            // The pose and size strings are rebuilt from the scene and stored in both
            // EnvironmentVariable and the record, so the in-memory values match what is saved.
            EnvironmentVariable.screenPosInfo= GetScreenPosInfo();
            record.ScreenPosInfo = EnvironmentVariable.screenPosInfo;
            EnvironmentVariable.screenSizeInfo= GetScreenSizeInfo();           
            record.ScreenSizeInfo = EnvironmentVariable.screenSizeInfo;
            record.ScreenType = EnvironmentVariable.screenType;
            // The volume is cast to byte to fit the record field.
            record.Volume = (byte)PlayControl.instance.GetVolume();

            DatabaseHelper.DatabaseHelper.UserSetting_UpdateRecord (record);
        }

        void OnApplicationPause(bool pause)
        {
            // Only the move into pause saves; resuming does nothing.
            if (!pause) return;

            SaveEnvironment();
        }

        static Vector3[] GetInfoFromString(string context,int length)
        {
            Vector3[] pos = null;
            string[] param = null;
            string[] coord = null;

            if (string.IsNullOrEmpty(context))
            {
                return null;
            }

            // Splitting on the "),(" seam between vectors leaves the outer parentheses on the
            // first and last pieces. For example, "(1.000, 2.000, 3.000),(0.000, 90.000, 0.000)"
            // gives "(1.000, 2.000, 3.000" and "0.000, 90.000, 0.000)".
            param = context.Split(new string[] { "),(" }, StringSplitOptions.RemoveEmptyEntries);
            coord = new string[3];
            // A count mismatch logs and returns null rather than a partial array.
            if(param.Length == length)
            {
                pos = new Vector3[length];
                for (int i = 0; i < length; i++)
                {
                    // Parentheses become spaces, and float.Parse with its default number style
                    // accepts leading and trailing blanks, so " 2.000" and " 3.000 " both parse.
                    // Invariant culture requires '.' as the decimal point.
                    param[i] = param[i].Replace('(', ' ');
                    param[i] = param[i].Replace(')', ' ');
                    coord= param[i].Split(new char[] { ',' });
                    pos[i] = new Vector3(float.Parse(coord[0], CultureInfo.InvariantCulture), float.Parse(coord[1], CultureInfo.InvariantCulture),float.Parse(coord[2], CultureInfo.InvariantCulture));                 
                }
            }
            else
            {
                Debug.LogFormat("[Error] require {0} actual {1} ", length, param.Length);
            }

            return pos;
        }

        /// <summary>
        /// Parses the current EnvironmentVariable.screenPosInfo and returns null when it is empty
        /// or does not hold exactly 12 vectors. Index 2i is the position of rig i in ScreenIndex
        /// order, and index 2i+1 is its Euler angles.
        /// </summary>
        public Vector3[] GetScreenPosParamsFromString()
        {
            return GetInfoFromString(EnvironmentVariable.screenPosInfo, posInfoLength);
        }

        /// <summary>
        /// Returns six scales in ScreenIndex order, or null under the same conditions as the
        /// position variant.
        /// </summary>
        public Vector3[] GetScreenSizeParamsFromString()
        {
            return GetInfoFromString(EnvironmentVariable.screenSizeInfo, sizeInfoLength);
        }
    }
}
