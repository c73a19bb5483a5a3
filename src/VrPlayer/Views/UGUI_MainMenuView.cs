/*
 * Main menu view. On enable it starts a coroutine that waits until PlayControl.instance exists and
 * then switches playback to 2D, and on disable it switches 2D off. Back, Header, Disappear and
 * Display are empty, so those inputs cannot pop or hide the menu. Loop opens the browser panel
 * only when the environment's screen type is exactly "BROWSER". The settings button pushes the
 * settings context, and that push happens only while the menu is the current UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using MoleMole;
using VrPlayer.PlayController;
using VrPlayer.Network;
using VrPlayer.Library;
using WM;
using VrPlayer.LoadText;
using VrPlayer.UGUI;
using VrPlayer.Environment;
using VrPlayer.I18N;
using VrPlayer.Browser;

namespace VrPlayer.Views
{
    public class UGUI_MainMenuContext : BaseContext
    {		
        public UGUI_MainMenuContext() : base(UIType.UGUI_MainMenu)
        {

        }
    }

	public class UGUI_MainMenuView : UGUI_BaseView
    {	
        #region Unity_API

		void OnEnable() {
			SetProgram2D();
			// Started by name; the coroutine polls once per frame, so enabling the menu before the
			// player exists still ends in a 2D switch.
			StartCoroutine ("SetProgram2D");

			BackgroundSwitch.SetLightStatus (true);
		}
            
		void OnDisable() {
			VrPlayer.PlayController.PlayControl.instance.Transform2D (false);
		}

        #endregion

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
            base.NextCallBack(nextContext);
		}

		public override void BackCallBack()
		{
        }

        public override void LoopCallBack()
		{
			// Exact, case-sensitive match; a null or empty screen type does nothing.
			if (!string.IsNullOrEmpty (EnvironmentVariable.screenType) && EnvironmentVariable.screenType.Equals ("BROWSER")) {						
				NextCallBack(new UGUI_BrowserPanelContext());
            }
		}

		public override void HeaderCallBack()
		{
		}

		public override void DisappearCallback()
		{
		}

		public override void DisplayCallback()
		{
		}	

		/// <summary>
		/// Goes through NextCallBack, so the settings screen opens only while the main menu is the
		/// current UI.
		/// </summary>
		public void ButtonSettingClick()
		{
			NextCallBack(new UGUI_SettingContext());
		}			

        #region Private_Methodss

		IEnumerator SetProgram2D() {
            while (VrPlayer.PlayController.PlayControl.instance == null)
            {
                // Yields one frame at a time until the player singleton is available.
                yield return null;
            }
    		VrPlayer.PlayController.PlayControl.instance.Transform2D (true);
		}

        #endregion
    }
}
