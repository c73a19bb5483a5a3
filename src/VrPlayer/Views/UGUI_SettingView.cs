/*
 * Holds the settings context and its view. Next, Back and Header defer to UGUI_BaseView, so this
 * view can push a context, pop itself or go to the header while it is current. Loop, Disappear and
 * Display are overridden as empty, so this view cannot be toggled, hidden or shown through those
 * callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using MoleMole;
using VrPlayer.Library;
using VrPlayer.BasicFunction;
using VrPlayer.I18N;

namespace VrPlayer.Views
{
    public class UGUI_SettingContext : BaseContext
    {
        public UGUI_SettingContext() : base(UIType.UGUI_Setting)
        {

        }
    }

	/// <summary>
	/// Opened from the main menu through UGUI_SettingContext; the lifecycle methods only add
	/// logging on enter.
	/// </summary>
	public class UGUI_SettingView : UGUI_BaseView
    {	    
        public override void OnEnter(BaseContext context)
        {
			LogManager.Debug ("----------- UGUI_SettingView OnEnter ");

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

		public override void HeaderCallBack()
		{
			base.HeaderCallBack ();
		}

		public override void LoopCallBack()
		{
			// nothing
		}

		/// <summary>
		/// Empty overrides disable the base hide and show behaviour for this view.
		/// </summary>
		public override void DisappearCallback()
		{
			// nothing
		}

		public override void DisplayCallback()
		{
			// nothing
		}
    }
}
