/*
 * First-run language picker that shows one button per entry of MenuOptionString.mappingTable and
 * keeps exactly one highlighted. The Next button saves the chosen language to the user setting
 * record and applies it to the UI. It then opens the start menu and the home page, enables input
 * handling and hides the picker.
 */
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.DatabaseHelper;
using VrPlayer.Front;
using VrPlayer.Browser;
using VrPlayer.Environment;
using VrPlayer.Input;
using System.IO;
using VrPlayer.Views;

namespace VrPlayer.UGUI
{
    public class UGUI_FactorySetting : ContentItemHandler
    {
        public GameObject downloadSetting;

        private const string nextStr = "Background/GoToNext";

        private MultifunctionalButton m_PrevClickBtn;
        /// <summary>
        /// The chosen language, English until another button is pressed.
        /// </summary>
        private LanguageType m_CurrentLanguage;

        private void OnEnable() {
            m_CurrentLanguage = LanguageType.English;
            string[] ids   =  new System.Collections.Generic.List<string>(MenuOptionString.mappingTable.Keys).ToArray();
            string[] texts =  new System.Collections.Generic.List<string>(MenuOptionString.mappingTable.Values).ToArray();
            AddItems(ids, texts);

            MultifunctionalButton btn;
            foreach(GameObject item in items) {
                btn = item.GetComponent<MultifunctionalButton>();
                // Each item's GameObject name must parse as a LanguageType, since Enum.Parse
                // throws otherwise. The matching English button starts pressed and is remembered
                // as the previous selection.
                if (m_CurrentLanguage == (LanguageType)System.Enum.Parse(typeof(LanguageType), btn.name)) {
                    btn.SetPressedColor();
                    m_PrevClickBtn = btn;
                }
                btn.multiFuncBtnEvent.AddListener(LanguageChoosed);
            }

            BackgroundSwitch.SetLightStatus(true);

            Button next = transform.Find(nextStr).GetComponentInChildren<Button>();
            next.onClick.AddListener(SetLanguageHandler);
        }

        private void OnDisable() {
            RemoveAllItems();
            foreach(GameObject item in items) {
                item.GetComponent<MultifunctionalButton>().multiFuncBtnEvent.RemoveListener(LanguageChoosed);
            }
        }

        private void SetLanguageHandler() {

            UserSettingRecord record = DatabaseHelper.DatabaseHelper.UserSetting_GetFirstRecord();
            record.Language = (int)m_CurrentLanguage; // for database

            // The record is written here with the language and again below with the download path,
            // so both values end up stored.
            DatabaseHelper.DatabaseHelper.UserSetting_UpdateRecord(record);
            MenuOptionString.ChooseLanguage(m_CurrentLanguage);   // for ui
            ItemsTitle.RefreshItemTitles();
            ViewRoot.StartMenu();
            BrowserControl.instance.Open(EnvironmentVariable.homePageAddress);
            // important: make sure all components are in event system prefab are available.
            GetComponentInParent<InputMethodManager>().enabled = true;

            // add default path
            record.DownloadPath = "/sdcard" + Path.DirectorySeparatorChar + "MMDownload";
            DatabaseHelper.DatabaseHelper.UserSetting_UpdateRecord(record);

            // Deactivating runs OnDisable, which removes the items and the listeners.
            gameObject.SetActive(false);
        }

        private void LanguageChoosed(MultifunctionalButton btn) {
            btn.SetPressedColor();
            m_CurrentLanguage = (LanguageType)System.Enum.Parse(typeof(LanguageType), btn.name);
            // Only a different previous button loses its highlight, so pressing the same button
            // twice keeps it pressed.
            if (m_PrevClickBtn != null && m_PrevClickBtn != btn) {
                m_PrevClickBtn.ResumeTextFontColor();
            }
            m_PrevClickBtn = btn;
        }
    }
}
