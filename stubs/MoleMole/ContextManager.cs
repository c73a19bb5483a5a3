// Stand-in for the MoleMole UI framework: ContextManager, the stack of contexts; the view of the top one is shown.
// The bottom entry is the header (the root menu). An entry whose view was destroyed (e.g. by an engine reset) is dropped.
using System.Collections.Generic;
using UnityEngine;

namespace MoleMole
{
    public class ContextManager : Singleton<ContextManager>
    {
        private readonly List<KeyValuePair<BaseContext, BaseView>> m_Stack = new List<KeyValuePair<BaseContext, BaseView>>();

        public void Push(BaseContext nextContext)
        {
            Purge();
            if (m_Stack.Count != 0)
            {
                KeyValuePair<BaseContext, BaseView> top = m_Stack[m_Stack.Count - 1];
                top.Value.OnPause(top.Key);
            }
            BaseView view = Singleton<UIManager>.Instance.GetSingleUI(nextContext.ViewType).GetComponent<BaseView>();
            m_Stack.Add(new KeyValuePair<BaseContext, BaseView>(nextContext, view));
            view.OnEnter(nextContext);
        }

        public void Pop()
        {
            Purge();
            if (m_Stack.Count == 0)
            {
                return;
            }
            ExitTop();
            ResumeTop();
        }

        // Makes the header the only context: every context on the stack is exited, then the header is entered.
        public void SetHeader(BaseContext header)
        {
            Purge();
            while (m_Stack.Count != 0)
            {
                ExitTop();
            }
            Push(header);
        }

        // Goes back to the header: every context above it is exited and the header is resumed.
        public void Head()
        {
            Purge();
            if (m_Stack.Count < 2)
            {
                return;
            }
            while (m_Stack.Count > 1)
            {
                ExitTop();
            }
            ResumeTop();
        }

        public BaseView Peek()
        {
            Purge();
            return m_Stack.Count == 0 ? null : m_Stack[m_Stack.Count - 1].Value;
        }

        public GameObject GetCurrentUI()
        {
            BaseView view = Peek();
            return view == null ? null : view.gameObject;
        }

        public GameObject GetHeader()
        {
            Purge();
            return m_Stack.Count == 0 ? null : m_Stack[0].Value.gameObject;
        }

        private void ExitTop()
        {
            KeyValuePair<BaseContext, BaseView> top = m_Stack[m_Stack.Count - 1];
            m_Stack.RemoveAt(m_Stack.Count - 1);
            if (top.Value != null)
            {
                top.Value.OnExit(top.Key);
            }
        }

        private void ResumeTop()
        {
            Purge();
            if (m_Stack.Count != 0)
            {
                KeyValuePair<BaseContext, BaseView> top = m_Stack[m_Stack.Count - 1];
                top.Value.OnResume(top.Key);
            }
        }

        private void Purge()
        {
            m_Stack.RemoveAll(entry => entry.Value == null);
        }
    }
}
