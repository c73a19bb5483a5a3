/*
 * The project's log: four levels over UnityEngine.Debug. Callers include worker threads (downloads), so each
 * message is handed to the engine log under one lock.
 */
namespace VrPlayer.Library
{
    public static class LogManager
    {
        private static readonly object m_Lock = new object();

        public static void Debug(string message)
        {
            lock (m_Lock)
            {
                UnityEngine.Debug.Log("[D] " + message);
            }
        }

        public static void Info(string message)
        {
            lock (m_Lock)
            {
                UnityEngine.Debug.Log("[I] " + message);
            }
        }

        public static void Warn(string message)
        {
            lock (m_Lock)
            {
                UnityEngine.Debug.LogWarning("[W] " + message);
            }
        }

        public static void Error(string message)
        {
            lock (m_Lock)
            {
                UnityEngine.Debug.LogError("[E] " + message);
            }
        }
    }
}
