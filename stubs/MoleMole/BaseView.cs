// Stand-in for the MoleMole UI framework: BaseView, the component that shows a context.
using UnityEngine;

namespace MoleMole
{
    public class BaseView : MonoBehaviour
    {
        public virtual void OnEnter(BaseContext context)
        {
        }

        public virtual void OnExit(BaseContext context)
        {
        }

        public virtual void OnPause(BaseContext context)
        {
        }

        public virtual void OnResume(BaseContext context)
        {
        }
    }
}
