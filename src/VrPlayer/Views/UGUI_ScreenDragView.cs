/*
 * Holds the screen-drag context and its view. Every override defers to UGUI_BaseView except
 * LoopCallBack, which is empty, so the Loop toggle is disabled while this view is current.
 * Disappear and Display are inherited unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using MoleMole;
using VrPlayer.Library;

namespace VrPlayer.Views
{
    public class UGUI_ScreenDragContext : BaseContext
    {	
        public UGUI_ScreenDragContext() : base(UIType.UGUI_ScreenDrag)
        {

        }
    }

	public class UGUI_ScreenDragView : UGUI_BaseView
    {
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
		}

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);	
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);	
        }

        public override void OnResume(BaseContext context) 
        {
            base.OnResume(context);	
        }

		public override void NextCallBack(BaseContext nextContext)
		{
			base.NextCallBack (nextContext);
		}

		public override void BackCallBack()
		{
			base.BackCallBack ();
		}

		/// <summary>
		/// Replaces the base visibility toggle, so Loop has no effect here.
		/// </summary>
		public override void LoopCallBack()
		{
            // nothing
		}

		public override void HeaderCallBack()
		{
			base.HeaderCallBack ();
		}
    }
}
