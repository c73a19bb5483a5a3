using UnityEngine;
using UnityEngine.UI;
using MoleMole;
using VrPlayer.Library;

namespace VrPlayer.Views
{
    public class UGUI_BaseView : BaseView
    {
		public virtual void NextCallBack(BaseContext nextContext)
		{
			GameObject gameObject = ContextManager.Instance.GetCurrentUI ();
			if (gameObject == base.gameObject) {
				ContextManager.Instance.Push (nextContext);
			}
		}

		public virtual void BackCallBack()
		{
			GameObject gameObject = ContextManager.Instance.GetCurrentUI ();
			if (gameObject == base.gameObject) {
				LogManager.Debug ("----------- UGUI_BaseView BackCallBack " + base.name);
				ContextManager.Instance.Pop ();
			}
		}

		public virtual void LoopCallBack()
		{
			GameObject gameObject = ContextManager.Instance.GetCurrentUI ();
			if (gameObject == base.gameObject) {
				LogManager.Debug ("----------- UGUI_BaseView LoopCallBack " + base.name);
				gameObject.SetActive (!gameObject.activeSelf);
			}
		}

		public virtual void HeaderCallBack()
		{
			GameObject gameObject = ContextManager.Instance.GetCurrentUI ();
			if (gameObject == base.gameObject) {
				LogManager.Debug ("----------- UGUI_BaseView HeaderCallBack " + base.name);
				if (gameObject == ContextManager.Instance.GetHeader ()) {
					gameObject.SetActive (!base.gameObject.activeSelf);
				} else {
					ContextManager.Instance.Head ();
				}
			}
		}

		public virtual void DisappearCallback()
		{
			GameObject gameObject = ContextManager.Instance.GetCurrentUI ();
			if (gameObject == base.gameObject) {
				LogManager.Debug ("----------- UGUI_BaseView DisappearCallback " + base.name);
				if (gameObject.activeSelf) {
					gameObject.SetActive (!gameObject.activeSelf);
				}
			}
		}

		public virtual void DisplayCallback()
		{
			GameObject gameObject = ContextManager.Instance.GetCurrentUI ();
			if (gameObject == base.gameObject) {
				LogManager.Debug ("----------- UGUI_BaseView DisplayCallback " + base.name);
				if (!gameObject.activeSelf) {
					gameObject.SetActive (!gameObject.activeSelf);
				}
			}
		}

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            base.gameObject.SetActive(true);
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            base.gameObject.SetActive(false);
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
            base.gameObject.SetActive(false);
        }

        public override void OnResume(BaseContext context) 
        {
            base.OnResume(context);
            base.gameObject.SetActive(true);
        }
    }
}
