/*
 * Holds the factory-setting context and its view. All four of Next, Back, Loop and Header are
 * empty, so none of them does anything while this view is current. Disappear and Display are still
 * inherited, and the lifecycle methods defer to the base, which shows and hides the GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using MoleMole;
using VrPlayer.Library;
using VrPlayer.Updater;

namespace VrPlayer.Views
{
    public class UGUI_FactorySettingContext : BaseContext
    {
        public UGUI_FactorySettingContext() : base(UIType.UGUI_FactorySetting)
        {

        }
    }

	public class UGUI_FactorySettingView : UGUI_BaseView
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

		public override void NextCallBack(BaseContext nextContext)
		{
		}

		/// <summary>
		/// With Back empty, this view cannot pop itself through the Back input.
		/// </summary>
		public override void BackCallBack()
		{
		}

		public override void LoopCallBack()
		{
		}

		public override void HeaderCallBack()
		{
        }
    }
}
