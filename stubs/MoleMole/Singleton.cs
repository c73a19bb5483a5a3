// Stand-in for the MoleMole UI framework: Singleton<T>, one lazily made instance per type.
namespace MoleMole
{
    public abstract class Singleton<T> where T : class, new()
    {
        private static readonly object m_Lock = new object();
        private static T m_Instance;

        public static T Instance
        {
            get
            {
                lock (m_Lock)
                {
                    if (m_Instance == null)
                    {
                        m_Instance = new T();
                    }
                    return m_Instance;
                }
            }
        }

        public static void Create()
        {
            T unused = Instance;
        }
    }
}
