/*
 * Holds the confirmation dialog's context and its view. NextCallBack and LoopCallBack are empty,
 * so this view never pushes another context or toggles itself. Back and Header defer to
 * UGUI_BaseView, and Disappear and Display are inherited unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using MoleMole;
using VrPlayer.Library;

namespace VrPlayer.Views
{
    public class UGUI_ConfirmationContext : BaseContext
    {
        public UGUI_ConfirmationContext() : base(UIType.UGUI_Confirmation)
        {

        }
    }

	public class UGUI_ConfirmationView : UGUI_BaseView
    {
        public override void OnEnter(BaseContext context)
        {
			LogManager.Debug ("----------- UGUI_FactorySettingView OnEnter ");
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

		/// <summary>
		/// Left empty, so a confirmation cannot push another context through this callback.
		/// </summary>
		public override void NextCallBack(BaseContext nextContext)
		{

		}

		public override void BackCallBack()
		{
			base.BackCallBack ();
		}

		public override void LoopCallBack()
		{
		}

		public override void HeaderCallBack()
		{
			base.HeaderCallBack ();
		}
    }
}
