namespace VrPlayer.UGUI
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// A list of rows built from a template, one row per datum. Each row is a copy of template put
    /// under content and activated; its T (on the row or a child) then gets UpdateItem(row, datum).
    /// A row that is not yet active in the scene (the list is hidden) gets UpdateItem once it is.
    /// Works before this component's own Awake (a parent may load data in its OnEnable).
    /// </summary>
    public class UILoopContent<T> : MonoBehaviour where T : Component, IItemInterface
    {
        /// <summary>
        /// The row template, kept inactive; the child "Template" of this object when not set.
        /// </summary>
        public GameObject template;
        /// <summary>
        /// Parent of the rows; the template's parent, or this object, when not set.
        /// </summary>
        public Transform content;

        private readonly List<GameObject> m_Rows = new List<GameObject>();
        private readonly List<string> m_Data = new List<string>();
        private readonly List<GameObject> m_Pending = new List<GameObject>();

        /// <summary>
        /// Number of rows (data) in the list.
        /// </summary>
        public int count
        {
            get { return m_Data.Count; }
        }

        protected virtual void Awake()
        {
            Prepare();
        }

        protected virtual void Update()
        {
            for (int i = m_Pending.Count - 1; i >= 0; i--)
            {
                GameObject row = m_Pending[i];
                if (row != null && row.activeInHierarchy)
                {
                    m_Pending.RemoveAt(i);
                    UpdateRow(row);
                }
            }
        }

        private bool Prepare()
        {
            if (template == null)
            {
                Transform found = transform.Find("Template");
                template = found != null ? found.gameObject : null;
            }
            if (template == null)
            {
                return false;
            }
            if (content == null)
            {
                content = template.transform.parent != null ? template.transform.parent : transform;
            }
            if (template.activeSelf)
            {
                template.SetActive(false);
            }
            return true;
        }

        /// <summary>
        /// Replaces the rows with one row per entry of data.
        /// </summary>
        public void LoadData(List<string> data)
        {
            UnloadData();
            if (data == null || !Prepare())
            {
                return;
            }
            foreach (string datum in data)
            {
                GameObject row = Instantiate(template, content);
                row.name = datum;
                m_Rows.Add(row);
                m_Data.Add(datum);
                row.SetActive(true);
                if (row.activeInHierarchy)
                {
                    UpdateRow(row);
                }
                else
                {
                    m_Pending.Add(row);
                }
            }
        }

        /// <summary>
        /// Removes every row.
        /// </summary>
        public void UnloadData()
        {
            foreach (GameObject row in m_Rows)
            {
                DestroyRow(row);
            }
            m_Rows.Clear();
            m_Data.Clear();
            m_Pending.Clear();
        }

        /// <summary>
        /// Removes one row (the row object, parent of its buttons) with its datum.
        /// </summary>
        public void RemoveItem(GameObject row)
        {
            int index = m_Rows.IndexOf(row);
            if (index < 0)
            {
                return;
            }
            m_Rows.RemoveAt(index);
            m_Data.RemoveAt(index);
            m_Pending.Remove(row);
            DestroyRow(row);
        }

        private void UpdateRow(GameObject row)
        {
            T item = row.GetComponentInChildren<T>(true);
            if (item != null)
            {
                item.UpdateItem(row, m_Data[m_Rows.IndexOf(row)]);
            }
        }

        private static void DestroyRow(GameObject row)
        {
            if (row != null)
            {
                row.SetActive(false);
                Destroy(row);
            }
        }
    }
}
