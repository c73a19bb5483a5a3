/*
 * Lets the user choose the web browser's user agent from child TextColoredButtons named after the
 * UserAgent values. On enable it highlights the button that matches the saved setting and attaches
 * the click handlers. A click applies the choice to the browser, writes it to the first
 * user-setting record and hides the panel. Hiding triggers OnDisable, which detaches the handlers
 * and resets the highlighted button.
 */
using System.Collections.Generic;
using UnityEngine;
using VrPlayer.Browser;
using VrPlayer.DatabaseHelper;
using VrPlayer.Library;
using VrPlayer.Native;
using VrPlayer.Parser;
using VrPlayer.PlayController;


namespace VrPlayer.UGUI
{
    public class UserAgentManager : MonoBehaviour
    {
        //存放文字和按钮的对应关系
        Dictionary<string, TextColoredButton> textColorButtons = new Dictionary<string, TextColoredButton>();

        //文字模式
        string m_ModeStr = string.Empty;

        // Use this for initialization
        void Awake()
        {
            List<TextColoredButton> buttons = new List<TextColoredButton>();
            GetComponentsInChildren<TextColoredButton>(true, buttons);

            if (buttons != null && buttons.Count > 0)
            {
                foreach (TextColoredButton button in buttons)
                {
                    // Buttons are keyed by GameObject name, which must equal the enum names. When
                    // two share a name, the first one found is kept.
                    if (!textColorButtons.ContainsKey(button.name))
                    {
                        textColorButtons.Add(button.name, button);
                    }
                }
            }

        }

        void OnEnable()
        {
            TextColoredButton textColoredBtn = null;

            //显示选中项
            VrPlayer.DatabaseHelper.UserSettingRecord usrRecord = VrPlayer.DatabaseHelper.DatabaseHelper.UserSetting_GetFirstRecord();

            // The stored integer is cast to UserAgent and its name is used to find the button. A
            // value with no matching button leaves nothing highlighted.
            m_ModeStr = ((UserAgent)usrRecord.UserAgent).ToString();

            if (textColorButtons.TryGetValue(m_ModeStr, out textColoredBtn))
            {
                textColoredBtn.SetPressedColor();
            }

            if (textColorButtons.TryGetValue(UserAgent.PC.ToString(), out textColoredBtn))
            {
                // Handlers are added on every enable and removed on every disable, so showing the
                // panel again does not stack duplicate listeners.
                textColoredBtn.clickEvent.AddListener(UserAgentPC);
            }

            if (textColorButtons.TryGetValue(UserAgent.PAD.ToString(), out textColoredBtn))
            {
                textColoredBtn.clickEvent.AddListener(UserAgentPad);
            }

            if (textColorButtons.TryGetValue(UserAgent.PHONE.ToString(), out textColoredBtn))
            {
                textColoredBtn.clickEvent.AddListener(UserAgentPhone);
            }
        }

        private void OnDisable()
        {
            TextColoredButton textColoredBtn = null;

            if (textColorButtons.TryGetValue(UserAgent.PC.ToString(), out textColoredBtn))
            {
                textColoredBtn.clickEvent.RemoveListener(UserAgentPC);
            }

            if (textColorButtons.TryGetValue(UserAgent.PAD.ToString(), out textColoredBtn))
            {
                textColoredBtn.clickEvent.RemoveListener(UserAgentPad);
            }

            if (textColorButtons.TryGetValue(UserAgent.PHONE.ToString(), out textColoredBtn))
            {
                textColoredBtn.clickEvent.RemoveListener(UserAgentPhone);
            }

            // m_ModeStr still names the mode read at enable time, so that button's colour is reset
            // even if another button was just picked.
            if (textColorButtons.TryGetValue(m_ModeStr, out textColoredBtn))
            {
                textColoredBtn.ResumeTextFontColor();
            }
        }

        /// <summary>
        /// Leaves the m_ModeStr field unchanged.
        /// Deactivating the object at the end runs OnDisable.
        /// </summary>
        void UserAgentHandler(UserAgent mode)
        {
            //设置user agent
            BrowserBase.instance.Browser_SetUserAgent(mode);

            //数据库中更新UserAgent
            VrPlayer.DatabaseHelper.UserSettingRecord usrRecord = VrPlayer.DatabaseHelper.DatabaseHelper.UserSetting_GetFirstRecord();
            usrRecord.UserAgent = (int)mode;

            VrPlayer.DatabaseHelper.DatabaseHelper.UserSetting_UpdateRecord(usrRecord);
            gameObject.SetActive(false);
        }

        void UserAgentPC()
        {
            UserAgentHandler(UserAgent.PC);
        }

        void UserAgentPad()
        {
            UserAgentHandler(UserAgent.PAD);
        }

        void UserAgentPhone()
        {
            UserAgentHandler(UserAgent.PHONE);
        }

        public void SetGameActive()
        {
            // Toggles the panel, so each opening reads the saved setting again in OnEnable.
            gameObject.SetActive(!gameObject.activeSelf);
        }

    }
}
