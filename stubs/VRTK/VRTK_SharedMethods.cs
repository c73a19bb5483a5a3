// Stand-in for VRTK: VRTK_SharedMethods (the helpers src calls, doing their real work) and VRTK_Logger.
namespace VRTK
{
    using System.Collections.Generic;
    using UnityEngine;

    public static class VRTK_SharedMethods
    {
        /// <summary>
        /// Adds the value unless preventDuplicates is set and the list holds it already; true when added.
        /// </summary>
        public static bool AddListValue<TValue>(List<TValue> list, TValue value, bool preventDuplicates = false)
        {
            if (list != null && (!preventDuplicates || !list.Contains(value)))
            {
                list.Add(value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the local scale so that the world (lossy) scale becomes globalScale.
        /// </summary>
        public static void SetGlobalScale(Transform transform, Vector3 globalScale)
        {
            transform.localScale = Vector3.one;
            Vector3 lossy = transform.lossyScale;
            transform.localScale = new Vector3(globalScale.x / lossy.x, globalScale.y / lossy.y, globalScale.z / lossy.z);
        }

        /// <summary>
        /// The first component of type T in the scene, on active or inactive objects.
        /// </summary>
        public static T FindEvenInactiveComponent<T>(bool searchAllScenes = false) where T : Component
        {
            foreach (T found in Resources.FindObjectsOfTypeAll<T>())
            {
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public static class VRTK_Logger
    {
        public enum CommonMessageKeys
        {
            NOT_DEFINED,
            REQUIRED_COMPONENT_MISSING_FROM_GAMEOBJECT,
            REQUIRED_COMPONENT_MISSING_NOT_INJECTED
        }

        private static readonly Dictionary<CommonMessageKeys, string> s_Messages = new Dictionary<CommonMessageKeys, string>
        {
            { CommonMessageKeys.NOT_DEFINED, "`{0}` not defined{1}." },
            { CommonMessageKeys.REQUIRED_COMPONENT_MISSING_FROM_GAMEOBJECT, "{0} is required to be attached to a GameObject that has the `{1}` script attached to it{2}." },
            { CommonMessageKeys.REQUIRED_COMPONENT_MISSING_NOT_INJECTED, "{0} requires the `{1}` script. Either the `{2}` parameter must be set or the `{1}` script must be attached to {3}." }
        };

        public static string GetCommonMessage(CommonMessageKeys messageKey, params object[] parameters)
        {
            string message;
            if (!s_Messages.TryGetValue(messageKey, out message))
            {
                return messageKey.ToString();
            }
            object[] args = new object[4];
            for (int i = 0; i < args.Length; i++)
            {
                args[i] = parameters != null && i < parameters.Length ? parameters[i] : string.Empty;
            }
            return string.Format(message, args);
        }

        public static void Info(string message)
        {
            Debug.Log(message);
        }

        public static void Error(string message)
        {
            Debug.LogError(message);
        }
    }
}
