// Stand-in for the MoleMole UI framework: UIManager. Unity instantiates the view's prefab from UIType.Path; here the
// view already exists in the scene (built by the start): a BaseView whose GameObject is named UIType.Name, active or not.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MoleMole
{
    public class UIManager : Singleton<UIManager>
    {
        private readonly Dictionary<string, BaseView> m_Views = new Dictionary<string, BaseView>();

        public GameObject GetSingleUI(UIType uiType)
        {
            BaseView view;
            if (!m_Views.TryGetValue(uiType.Name, out view) || view == null || view.name != uiType.Name)
            {
                view = null;
                foreach (BaseView candidate in UnityEngine.Object.FindObjectsOfType<BaseView>(true))
                {
                    if (candidate.name == uiType.Name)
                    {
                        view = candidate;
                        break;
                    }
                }
                if (view == null)
                {
                    throw new InvalidOperationException("MoleMole: no BaseView on a GameObject named '" + uiType.Name + "' (" + uiType.Path + ")");
                }
                m_Views[uiType.Name] = view;
            }
            return view.gameObject;
        }
    }
}
