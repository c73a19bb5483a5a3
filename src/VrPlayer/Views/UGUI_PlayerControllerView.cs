/*
 * Player-controller view. Awake caches the UGUI_PlayerController on the same GameObject. OnExit
 * first runs the base exit, which deactivates the view. It then shows the browser if the
 * controller's m_IsInternet flag is set, and always closes the media player. Every other override
 * defers to UGUI_BaseView.
 */
using UnityEngine;
using UnityEngine.UI;
using MoleMole;
using VrPlayer.Library;
using VrPlayer.UGUI;
using VrPlayer.Browser;

namespace VrPlayer.Views
{
	public class UGUI_PlayerControllerContext : BaseContext
    {	
        public UGUI_PlayerControllerContext() : base(UIType.UGUI_PlayerController)
        {
			
        }
    }

	public class UGUI_PlayerControllerView : UGUI_BaseView
    {
		/// <summary>
		/// Needs a UGUI_PlayerController on the same GameObject; if there is none, GetComponent
		/// returns null and OnExit throws when it reads m_IsInternet.
		/// </summary>
		private UGUI_PlayerController playController;

		void Awake()
		{
			playController = GetComponent<UGUI_PlayerController> ();
		}

        public override void OnEnter(BaseContext context)
        {
            LogManager.Debug("----------- UGUI_PlayerControllerView OnEnter ");
            base.OnEnter(context);
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);

			// Brings the browser back only when playback was flagged as internet content; the
			// media player is closed in either case.
			if (playController.m_IsInternet) {
				BrowserControl.instance.Show ();
			} 
			VrPlayer.PlayController.PlayControl.instance.CloseMediaPlayer ();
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

		public override void LoopCallBack()
		{
			base.LoopCallBack ();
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
