/*
 * Base for UGUI views run by ContextManager. Each input callback acts only when this view's
 * GameObject is the manager's current UI, so events that reach other views are ignored. Next
 * pushes a context, Back pops one, and Loop toggles visibility. Header toggles visibility when
 * this view is the header; otherwise it asks the manager to go to the header. Disappear and
 * Display hide or show the view. After the base handling, the lifecycle overrides activate the
 * GameObject on Enter and Resume and deactivate it on Exit and Pause.
 */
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
			GameObject currentUI = ContextManager.Instance.GetCurrentUI ();
			if (currentUI == base.gameObject) {
				ContextManager.Instance.Push (nextContext);
			}
		}

		public virtual void BackCallBack()
		{
			GameObject currentUI = ContextManager.Instance.GetCurrentUI ();
			if (currentUI == base.gameObject) {
				LogManager.Debug ("----------- UGUI_BaseView BackCallBack " + base.name);
				ContextManager.Instance.Pop ();
			}
		}

		public virtual void LoopCallBack()
		{
			GameObject currentUI = ContextManager.Instance.GetCurrentUI ();
			if (currentUI == base.gameObject) {
				LogManager.Debug ("----------- UGUI_BaseView LoopCallBack " + base.name);
				currentUI.SetActive (!currentUI.activeSelf);
			}
		}

		public virtual void HeaderCallBack()
		{
			GameObject currentUI = ContextManager.Instance.GetCurrentUI ();
			if (currentUI == base.gameObject) {
				LogManager.Debug ("----------- UGUI_BaseView HeaderCallBack " + base.name);
				if (currentUI == ContextManager.Instance.GetHeader ()) {
					// Here currentUI is this GameObject, so this flips its own active state.
					currentUI.SetActive (!base.gameObject.activeSelf);
				} else {
					ContextManager.Instance.Head ();
				}
			}
		}

		public virtual void DisappearCallback()
		{
			GameObject currentUI = ContextManager.Instance.GetCurrentUI ();
			if (currentUI == base.gameObject) {
				LogManager.Debug ("----------- UGUI_BaseView DisappearCallback " + base.name);
				// Changes state only when the view is currently shown, so repeated calls do
				// nothing; Display mirrors this rule.
				if (currentUI.activeSelf) {
					currentUI.SetActive (!currentUI.activeSelf);
				}
			}
		}

		public virtual void DisplayCallback()
		{
			GameObject currentUI = ContextManager.Instance.GetCurrentUI ();
			if (currentUI == base.gameObject) {
				LogManager.Debug ("----------- UGUI_BaseView DisplayCallback " + base.name);
				if (!currentUI.activeSelf) {
					currentUI.SetActive (!currentUI.activeSelf);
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
