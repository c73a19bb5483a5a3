/*
 * Holds the browser panel's context and its view. The context registers UIType.UGUI_BrowserPanel
 * with the context base. Each view override defers to UGUI_BaseView except LoopCallBack, which
 * does nothing, so the Loop toggle is disabled for this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using MoleMole;
using VrPlayer.Library;
using VrPlayer.PlayController;
using VrPlayer.Browser;
using VrPlayer.LoadText;

namespace VrPlayer.Views
{
    public class UGUI_BrowserPanelContext : BaseContext
    {		
        /// <summary>
        /// The UIType passed here is how this context is tied to its panel.
        /// </summary>
        public UGUI_BrowserPanelContext() : base(UIType.UGUI_BrowserPanel)
        {

        }
    }

	public class UGUI_BrowserPanelView : UGUI_BaseView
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
		/// Overrides the base visibility toggle with nothing, so Loop has no effect while this
		/// panel is current.
		/// </summary>
		public override void LoopCallBack()
		{
            // nothing 
		}

		public override void HeaderCallBack()
		{
			base.HeaderCallBack ();
		}

		public override void DisappearCallback()
		{
			base.DisappearCallback ();
		}

		public override void DisplayCallback()
		{
			base.DisplayCallback ();
		}
    }
}
