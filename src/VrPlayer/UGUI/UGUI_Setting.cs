/*
 * Drives the VR player's settings panel: it finds named child objects and binds their buttons,
 * sliders and slider locks to handlers, then shows and saves the current user and per-program
 * settings. Awake fills three dictionaries keyed by child name before OnEnable reads them.
 * OnEnable loads the first user record, overlays the playing program's record and displays the
 * result. Slider and toggle changes apply straight to PlayControl and are written to the program
 * record, while language and background go to the user record. Confirm writes the whole working
 * record as the user default. Language and ratio choices come back from their pop-up boxes through
 * NotificationCenter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using VrPlayer.SDK;
using VrPlayer.Input;
using VrPlayer.UGUI;
using UnityEngine.XR;
using UnityEngine.EventSystems;
using VrPlayer.Library;
using VrPlayer.DatabaseHelper;
using VrPlayer.PlayController;
using VrPlayer.Views;
namespace VrPlayer.UGUI
{
    public class UGUI_Setting : MonoBehaviour
    {
        /// <summary>
        /// Working record that every handler edits; it is replaced in OnEnable and in
        /// OnUserChanged.
        /// </summary>
        private UserSettingRecord m_CurrentRecord;
        private string _currentPlay;
        public GameObject languageBox;
        public GameObject ratioBox;
        public GameObject backgroundBox;

        /// <summary>
        /// These are the child object names looked up under this panel, and most also serve as
        /// dictionary keys. Renaming a child in the scene means changing the matching constant.
        /// </summary>
        const string languageStr = "LanguageBox";
        const string exchangeStr = "ExchangeBox";
        const string ratioStr = "RatioBox";
        const string backgroundStr = "BackgroundBox";
        const string brightnessStr = "BrightnessBar";
        const string tingeStr = "TingeBar";
        const string contrastStr = "ContrastBar";
        const string sampleStr = "SampleBar";
        const string keyboardStr = "KeyboardBox";
        const string mirrorStr = "MirrorBox";
        const string comfirmStr = "Comfirm";
        const string userStr = "User";
        const string systemStr = "System";

        /// <summary>
        /// Filled in Awake. sliderlocks holds only locks that were given a handler, so a lookup
        /// that misses simply skips that control.
        /// </summary>
        Dictionary<string, TextColoredButton> buttonValues = new Dictionary<string, TextColoredButton>();
        Dictionary<string, Slider> sliders = new Dictionary<string, Slider>();
        Dictionary<string,SliderLock> sliderlocks = new Dictionary<string, SliderLock>();
        private string currentPlay
        {
            get
            {
                // Falls back to the previous play when nothing is loaded, so settings still go to
                // the last program. The result is null when both calls return null, which callers
                // test with IsNullOrEmpty.
                _currentPlay = PlayControl.instance.GetSource();
                if (_currentPlay == null)
                    _currentPlay = PlayControl.instance.GetPreviousPlay();
                return _currentPlay;
            }
        }

        
        string[] languageStrs
        {
            get
            {
                // Rebuilt on each access. DisplayButtonValue indexes it by the stored language
                // number.
                return new List<string>(Front.MenuOptionString.mappingTable.Values).ToArray();
            }
        }


        void InitSlider(Transform root, UnityAction<float> callback)
        {
            Slider slider = root.GetComponentInChildren<Slider>(true);
            // The listener receives values in the slider's range, which the handlers scale by 100.
            slider.onValueChanged.AddListener(callback);
            sliders.Add(root.name, slider);
        }

        void ModifyProgDB(string fileName, UserSettingRecord current)
        {
            // Looks up by currentPlay, not by fileName. Only an existing program record is
            // changed, so when none is found nothing is written; Modified marks the record as
            // edited.
            ProgramSettingRecord record = DatabaseHelper.DatabaseHelper.ProgSetting_GetRecordByFileName(currentPlay);
            if (record != null)
            {
                DatabaseHelper.DatabaseHelper.ProgSetting_InitializeByUserSetting(current, ref record);
                record.Modified = true;
                DatabaseHelper.DatabaseHelper.ProgSetting_UpdateRecord(record);
            }
        }

        void ModifyUserSetDB(UserSettingRecord current, bool all)
        {
            // Language and background are always copied onto the stored first record. With all
            // set, brightness, sample, tinge, exchange and ratio are copied too, and other stored
            // fields stay as they were.
            UserSettingRecord record = DatabaseHelper.DatabaseHelper.UserSetting_GetFirstRecord();
            record.Language = current.Language;
            record.Background = current.Background;
            if (all)
            {
                record.Brightness = current.Brightness;
                record.Sample = current.Sample;
                record.Tinge = current.Tinge;
                record.Exchange = current.Exchange;
                record.Ratio = current.Ratio;
            }

            DatabaseHelper.DatabaseHelper.UserSetting_UpdateRecord(record);

        }

        string[] GetAspectStrings()
        {
            // The index is the stored ratio, so a ratio outside 0–4 throws here and in
            // DisplayButtonValue. Index 0 is the auto label in the current language, which is why
            // LanguageCb redraws the ratio text after a language switch.
            return new string[] { Front.MenuOptionString.m_CurrentLanguage.auto, "4:3", "16:9", "2.2:1", "1:1" };
        }

        void InitButtonValue(Transform root , string text)
        {
            TextColoredButton button = root.GetComponentInChildren<TextColoredButton>(true);
            button.SetTextContext(text);
            // Dictionary.Add throws on a duplicate key, so running this twice for one child
            // without ClearUiElements fails.
            buttonValues.Add(root.name.Trim(), button);
        }

        void ClearUiElements()
        {
            buttonValues.Clear();
            sliders.Clear();
        }

        void AddItemHandler(Transform trans, UnityAction<PointerEventData> callback)
        {
            TextColoredButton btn = trans.GetComponentInChildren<TextColoredButton>(true);
            // Handlers fire on pointer release.
            btn.SetTriggerAction(EventTriggerType.PointerUp, callback);
        }

        void InitUiElements()
        {
            Transform trans;
            
            // Each block is skipped when its child is missing, which leaves that key out of the
            // dictionaries.
            if ((trans = transform.Find(languageStr)) != null)
            {
                string lang = VrPlayer.Front.MenuOptionString.GetCurrentLanguageMap();
                VrPlayer.Library.LogManager.Debug("--- LanguageBox lang = " + lang);

                AddItemHandler(trans, OnLanguageChanged);
                InitButtonValue(trans, lang);

            }
            if ((trans = transform.Find(exchangeStr)) != null)
            {
                // The exchange lock starts off, and DisplayUserRecord later sets it from the
                // record.
                SliderLock slock = trans.GetComponentInChildren<SliderLock>(true);
                if (slock != null)
                {
                    slock.RegisterBothHandsEvent(OnExchangeChanged);
                    slock.SliderEnable(false);
                    sliderlocks.Add(exchangeStr, slock);
                }

            }
            if ((trans = transform.Find(keyboardStr)) != null)
            {
                SliderLock slock = trans.GetComponentInChildren<SliderLock>(true);
                if (slock != null)
                {
                    slock.SliderEnable(false);

                    // Only on the Vive does the keyboard lock get a handler and a dictionary entry
                    // and stay enabled. Elsewhere it is disabled, and DisplayButtonValue leaves it
                    // alone.
                    if (SDK_Manager.instance.platformDevice == PlatformDeviceType.STEAM_VIVE )
                    {
                        slock.RegisterBothHandsEvent(OnKeyboardChanged);
                        sliderlocks.Add(keyboardStr, slock);
                        
                        slock.Enable();
                    }
                    else
                    {
                        slock.Disable();
                    }

                }
            }
            if ((trans = transform.Find(mirrorStr)) != null)
            {
                // The mirror lock is turned off and disabled, and it is not added to sliderlocks.
                SliderLock slock = trans.GetComponentInChildren<SliderLock>(true);
                if (slock != null)
                {
                    slock.SliderEnable(false);
                    slock.Disable();
                }
            }
            if ((trans = transform.Find(ratioStr)) != null)
            {
                AddItemHandler(trans, OnRatioChanged);
                // Placeholder text that DisplayUserRecord in OnEnable replaces with the stored
                // ratio.
                InitButtonValue(trans, "16:9");
            }
            if ((trans = transform.Find(backgroundStr)) != null)
            {
                AddItemHandler(trans, OnBackgroundChanged);
                InitButtonValue(trans, BackgroundSwitch.curBackgroundName);
            }
            if ((trans = transform.Find(comfirmStr)) != null)
            {
                AddItemHandler(trans, OnComfirmChanged);
            }
            if ((trans = transform.Find(userStr)) != null)
            {
                AddItemHandler(trans, OnUserChanged);
            }
            if ((trans = transform.Find(systemStr)) != null)
            {
                AddItemHandler(trans, OnSystemChanged);
            }
            if ((trans = transform.Find(brightnessStr)) != null)
            {
                InitSlider(trans, OnBrightnessChanged);
            }
            if ((trans = transform.Find(tingeStr)) != null)
            {
                InitSlider(trans, OnTingeChanged);
            }
            if ((trans = transform.Find(contrastStr)) != null)
            {
                InitSlider(trans, OnConstrastChanged);
            }
            if ((trans = transform.Find(sampleStr)) != null)
            {
                InitSlider(trans, OnSampleChanged);
            }
        }

        void OnKeyboardChanged(bool isNineKeys)
        {
            // Nine-key mode is kept only on the Vive; on other devices the world keyboard is
            // chosen whatever the lock reports. The choice goes to the user record at once,
            // without Confirm.
            bool nineKey = isNineKeys && SDK_Manager.instance.platformDevice == PlatformDeviceType.STEAM_VIVE;
            Debug.Log("------ nineKey = " + nineKey + " isNineKeys = " + isNineKeys);

            UserSettingRecord record = DatabaseHelper.DatabaseHelper.UserSetting_GetFirstRecord();
            if (nineKey)
            {
                record.KeyboardType = (int)InputMethodMode.HandleKeyboard;
                InputMethodManager.m_Instance.methodManager = InputMethodMode.HandleKeyboard;
            }
            else
            {
                record.KeyboardType = (int)InputMethodMode.WorldKeyboard;
                InputMethodManager.m_Instance.methodManager = InputMethodMode.WorldKeyboard;
            }
            DatabaseHelper.DatabaseHelper.UserSetting_UpdateRecord(record);
        }

        void OnMirrorChanged(bool enable)
        {
            // Sets whether Unity mirrors the headset view to the desktop window. It is stored as 1
            // or 0, which DisplayUserRecord reads back.
            XRSettings.showDeviceView = enable;

            UserSettingRecord record = DatabaseHelper.DatabaseHelper.UserSetting_GetFirstRecord();
            record.ShowMirror = enable ? 1 : 0;
            DatabaseHelper.DatabaseHelper.UserSetting_UpdateRecord(record);
        }
        /// <summary>
        /// The language, ratio and background boxes act as one pop-up group. Each of the three
        /// openers shows its own box and highlights its button, and it hides and unhighlights the
        /// other two.
        /// </summary>
        void OnLanguageChanged(PointerEventData eventData)
        {
            VrPlayer.Library.LogManager.Debug("-------------- OnLanguageChanged  ");
            languageBox.SetActive(true);
            TextColoredButton textButton;
            if ( buttonValues.TryGetValue(languageStr , out textButton)  )
            {
                textButton.Selected(true);
            }

            ratioBox.SetActive(false);

            if (buttonValues.TryGetValue(ratioStr, out textButton))
            {
                textButton.Selected(false);
            }
            backgroundBox.SetActive(false);

            if (buttonValues.TryGetValue(backgroundStr, out textButton))
            {
                textButton.Selected(false);
            }
        }
        void OnExchangeChanged( bool enable)
        {
            VrPlayer.Library.LogManager.Debug(" OnExchangeChanged  ");
            SliderLock slock;
            // Applies only when the lock was registered in InitUiElements. Eye swap goes to the
            // player and the program record, and the user default changes only on Confirm.
            if (sliderlocks.TryGetValue(exchangeStr, out slock))
            {
                m_CurrentRecord.Exchange = enable;
                PlayControl.instance.SetEyeSwap(enable);
                if (!string.IsNullOrEmpty(currentPlay))
                {
                    ModifyProgDB(currentPlay, m_CurrentRecord);
                }
            }
            
        }

        void OnRatioChanged(PointerEventData eventData)
        {
            ratioBox.SetActive(true);
            TextColoredButton textButton;

            if (buttonValues.TryGetValue(ratioStr, out textButton))
            {
                textButton.Selected(true);
            }
            languageBox.SetActive(false);

            if (buttonValues.TryGetValue(languageStr, out textButton))
            {
                textButton.Selected(false);
            }
            backgroundBox.SetActive(false);


            if (buttonValues.TryGetValue(backgroundStr, out textButton))
            {
                textButton.Selected(false);
            }
        }

        void OnBackgroundChanged(PointerEventData eventData)
        {
            backgroundBox.SetActive(true);
            TextColoredButton textButton;

            if (buttonValues.TryGetValue(backgroundStr, out textButton))
            {
                textButton.Selected(true);
            }

            ratioBox.SetActive(false);
            if (buttonValues.TryGetValue(ratioStr, out textButton))
            {
                textButton.Selected(false);
            }
            languageBox.SetActive(false);

            if (buttonValues.TryGetValue(languageStr, out textButton))
            {
                textButton.Selected(false);
            }
        }

        void LanguageCb(Notification data)
        {
            TextColoredButton textButton;
            string str = (string)data.data;
            if (buttonValues.TryGetValue(languageStr, out textButton))
            {
                // data.data holds a LanguageType name, and Enum.Parse throws on any other text.
                VrPlayer.Front.LanguageType type = (VrPlayer.Front.LanguageType)System.Enum.Parse(typeof(VrPlayer.Front.LanguageType), str);
                // The language is switched first, so GetCurrentLanguageMap, the auto label and the
                // background text below all come back in the new language.
                UpdateItemTitle(type);

                m_CurrentRecord.Language = (int)type;
                // Passing false writes only language and background to the user record.
                ModifyUserSetDB(m_CurrentRecord,false);

                textButton.SetTextContext(VrPlayer.Front.MenuOptionString.GetCurrentLanguageMap());
                textButton.Selected(false);

                // modify ratio text
                if (buttonValues.TryGetValue(ratioStr, out textButton))
                {
                    string aspStr = GetAspectStrings()[m_CurrentRecord.Ratio];
                    textButton.SetTextContext(aspStr);
                }

                if (buttonValues.TryGetValue(backgroundStr, out textButton))
                {
                    string backgroundText = BackgroundSwitch.TranslateName2Text(BackgroundSwitch.curBackground);
                    textButton.SetTextContext(backgroundText);
                }
               
            }
        }
        
        void RatioCb(Notification data)
        {
            TextColoredButton textButton;
            if (buttonValues.TryGetValue(ratioStr, out textButton))
            {
                
                VrPlayer.Library.LogManager.Debug("RatioCb data  = " + data.data);
                string str = (string)data.data;
                str = str.Trim(); 

                // Matched by suffix, e.g. a message ending in "16_9" shows "16:9" and stores
                // ASPECE_16_9. If no suffix matches, the ratio is unchanged and the trimmed
                // message text becomes the button text.
                if (str.EndsWith("Auto"))
                {
                    str = VrPlayer.Front.MenuOptionString.m_CurrentLanguage.auto;
                    m_CurrentRecord.Ratio = (int)AspectMode.ASPECE_AUTO;
                }
                else if (str.EndsWith("4_3"))
                {
                    str = "4:3";
                    m_CurrentRecord.Ratio = (int)AspectMode.ASPECE_4_3;
                }
                else if (str.EndsWith("16_9"))
                {
                    str = "16:9";
                    m_CurrentRecord.Ratio = (int)AspectMode.ASPECE_16_9;
                }
                else if (str.EndsWith("221"))
                {
                    str = "2.2:1";
                    m_CurrentRecord.Ratio = (int)AspectMode.ASPECE_22_1;
                }
                else if (str.EndsWith("1_1"))
                {
                    str = "1:1";
                    m_CurrentRecord.Ratio = (int)AspectMode.ASPECE_1_1;
                }

                // Applied even when the ratio is unchanged, so the player matches the record after
                // every choice.
                PlayControl.instance.SetAspectRate((AspectMode)m_CurrentRecord.Ratio);
                if (!string.IsNullOrEmpty(currentPlay))
                {
                    ModifyProgDB(currentPlay, m_CurrentRecord);
                }

                textButton.SetTextContext(str);
                textButton.Selected(false);
            }
        }

        /// <summary>
        /// name is the displayed text. It is turned into the internal background name before saving
        /// and is shown as given on the button.
        /// </summary>
        public void BackgroundCb(string name)
        {
            string background = BackgroundSwitch.TranslateText2Name(name);

            m_CurrentRecord.Background = background;
            BackgroundSwitch.SetBackground(background);

            ModifyUserSetDB(m_CurrentRecord,false);
            TextColoredButton textButton;
            if (buttonValues.TryGetValue(backgroundStr, out textButton))
            {
                textButton.SetTextContext(name);
                textButton.Selected(false);
            }
        }

        void OnBrightnessChanged(float value)
        {
            LogManager.Debug(" OnBrightnessChanged  " + value);
            // Scaled by 100 and rounded, e.g. 0.456 becomes 46. DisplaySlidersValue divides by 100
            // to go back.
            m_CurrentRecord.Brightness = (byte)Mathf.RoundToInt(value * 100);
            PlayControl.instance.SetBrightness(m_CurrentRecord.Brightness);
            if (!string.IsNullOrEmpty(currentPlay))
            {
                ModifyProgDB(currentPlay, m_CurrentRecord);
            }
        }
        void OnTingeChanged(float value)
        {
            LogManager.Debug(" OnTingeChanged  " + value);
            m_CurrentRecord.Tinge = (byte)Mathf.RoundToInt(value * 100);
            // Same scaling as brightness; tinge is applied to the player as saturation.
            PlayControl.instance.SetSaturation(m_CurrentRecord.Tinge);
            if (!string.IsNullOrEmpty(currentPlay))
            {
                ModifyProgDB(currentPlay, m_CurrentRecord);
            }
        }
        void OnConstrastChanged(float value)
        {
            LogManager.Debug(" OnConstrastChanged  " + value);
            m_CurrentRecord.Contrast = (byte)Mathf.RoundToInt(value * 100);
            // Same scaling; the value is written only to the program record until Confirm.
            PlayControl.instance.SetContrast(m_CurrentRecord.Contrast);
            if (!string.IsNullOrEmpty(currentPlay))
            {
                ModifyProgDB(currentPlay, m_CurrentRecord);
            }
        }
        void OnSampleChanged(float value)
        {
            LogManager.Debug(" OnSampleChanged  " + value);
            m_CurrentRecord.Sample = (byte)Mathf.RoundToInt(value * 100);
            // Same scaling; the value is passed on as the super-sampling setting.
            PlayControl.instance.SetSuperSample(m_CurrentRecord.Sample);
            if (!string.IsNullOrEmpty(currentPlay))
            {
                ModifyProgDB(currentPlay, m_CurrentRecord);
            }

        }

        void OnComfirmChanged(PointerEventData eventData)
        {
            LogManager.Debug(" OnComfirmChanged  ");
            // Stores the whole working record as the user default, including any program overlay
            // from OnEnable.
            DatabaseHelper.DatabaseHelper.UserSetting_UpdateRecord(m_CurrentRecord);
        }

        void UpdateItemTitle(VrPlayer.Front.LanguageType set)
        {
            // Does nothing when the language is already current, so titles are refreshed only on a
            // real change.
            VrPlayer.Front.LanguageType current = VrPlayer.Front.MenuOptionString.GetCurrentLangType();

            if (current != set)
            {
                VrPlayer.Front.MenuOptionString.ChooseLanguage(set);
                Front.ItemsTitle.RefreshItemTitles();
            }
        }
        void OnSystemChanged(PointerEventData eventData)
        {
            VrPlayer.Library.LogManager.Debug(" OnSystemChanged  ");
            // Hands a new confirmation context to ViewRoot.
            ViewRoot.instance.OnClickUi(new UGUI_ConfirmationContext());
            
        }

        void OnUserChanged(PointerEventData eventData)
        {
            LogManager.Debug(" OnUserChanged  ");
            // Resets to the stored user defaults. The working record loses any program overlay,
            // the panel is redrawn, and language and player settings are applied from it.
            UserSettingRecord record = DatabaseHelper.DatabaseHelper.UserSetting_GetFirstRecord();
            m_CurrentRecord = record;
            DisplayUserRecord(record);

            UpdateItemTitle((VrPlayer.Front.LanguageType)record.Language );

            PlayControl.instance.SetPlayerByUserSet(record);
        }

        void Awake()
        {
            // Awake runs before OnEnable, so the dictionaries are filled before the first
            // DisplayUserRecord.
            InitUiElements();
        }

        void Start()
        {
            LogManager.Debug("--- Start --");
            // The observer names match the LanguageCb and RatioCb methods in this class.
            NotificationCenter.DefaultCenter().AddObserver(this, "LanguageCb");
            NotificationCenter.DefaultCenter().AddObserver(this, "RatioCb");
            
        }
        void OnEnable()
        {
            // With no user record nothing is shown and Transform2D(true) is skipped, though
            // OnDisable still calls Transform2D(false).
            m_CurrentRecord = DatabaseHelper.DatabaseHelper.UserSetting_GetFirstRecord();
            UserSettingRecord record = m_CurrentRecord;

            if (record == null)
                return;

            if (!string.IsNullOrEmpty(currentPlay))
            {
                ProgramSettingRecord pRecord = DatabaseHelper.DatabaseHelper.ProgSetting_GetRecordByFileName(currentPlay);
                if (pRecord != null)
                {
                    // When the current program has a record, its values overlay the user defaults
                    // for display.
                    DatabaseHelper.DatabaseHelper.UserSetting_InitializeByProgSetting(pRecord, ref record);
                }
            }

            // Language always follows the UI's current language rather than the stored value.
            record.Language = (int)Front.MenuOptionString.GetCurrentLangType();

            // Setting slider values raises onValueChanged whenever a value changes. That runs the
            // On...Changed handlers, which reapply settings to PlayControl and may write the
            // program record.
            DisplayUserRecord(record);

            // Paired with Transform2D(false) in OnDisable.
            PlayControl.instance.Transform2D(true);
            BackgroundSwitch.SetLightStatus(true);
        }

        void OnDisable()
        {
            VrPlayer.Library.LogManager.Debug("--- OnDisable --");
            // Closes any open pop-up box, so the panel reopens with none showing.
            ClearSelectedFlag();
            PlayControl.instance.Transform2D(false);
        }

        void AssignSettingRecord(UserSettingRecord src, out UserSettingRecord dst)
        {
            // Copies eight fields into a new record; KeyboardType and ShowMirror keep their
            // defaults.
            dst = new UserSettingRecord();

            dst.Background = src.Background;
            dst.Brightness = src.Brightness;
            dst.Contrast = src.Contrast;
            dst.Exchange = src.Exchange;
            dst.Language = src.Language;
            dst.Ratio = src.Ratio;
            dst.Sample = src.Sample;
            dst.Tinge = src.Tinge;
        }

        void ClearSelectedFlag()
        {
            TextColoredButton textButton;
            if(buttonValues.TryGetValue(languageStr , out textButton))
            {
                textButton.Selected(false);
            }
            if (buttonValues.TryGetValue(ratioStr, out textButton))
            {
                textButton.Selected(false);
            }
            if (buttonValues.TryGetValue(backgroundStr, out textButton))
            {
                textButton.Selected(false);
            }
            languageBox.SetActive(false);
            ratioBox.SetActive(false);
            backgroundBox.SetActive(false);
        }

        void DisplayUserRecord(UserSettingRecord Record)
        {
            // Nine-key shows as on only on the Vive, the same rule OnKeyboardChanged applies.
            bool nineKey = (Record.KeyboardType == (int)InputMethodMode.HandleKeyboard && SDK_Manager.instance.platformDevice == PlatformDeviceType.STEAM_VIVE);
            bool motionPlay = Record.ShowMirror == 1;
            DisplaySlidersValue(Record.Brightness, Record.Tinge, Record.Contrast, Record.Sample);
            DisplayButtonValue(Record.Language, Record.Exchange, Record.Ratio, nineKey, motionPlay);
        }

        void DisplaySlidersValue(byte bright, byte tinge, byte contrast, byte sample)
        {
            Slider slider = null;
            if (sliders.TryGetValue(brightnessStr, out slider))
            {
                slider.value = (float)bright / 100;    
            }
            if (sliders.TryGetValue(tingeStr, out slider))
            {
                slider.value = (float)tinge / 100;    
            }
            if (sliders.TryGetValue(contrastStr, out slider))
            {
                slider.value = (float)contrast / 100;    
            }
            if (sliders.TryGetValue(sampleStr, out slider))
            {
                slider.value = (float)sample / 100;    
            }
        }

       

        void DisplayButtonValue(int language , bool exchange , int ratio , bool isNineKeys , bool mirror)
        {

            TextColoredButton textButton = null;
            SliderLock slock;
            if (buttonValues.TryGetValue(languageStr, out textButton))
            {
                // Clamped so an out-of-range language still shows a name, e.g. 7 with three
                // entries picks index 2.
                string str = languageStrs[Mathf.Clamp(language, 0, languageStrs.Length - 1)];
                textButton.SetTextContext(str);
            }
            if (sliderlocks.TryGetValue(exchangeStr, out slock))
            {
                slock.SliderEnable(exchange);
            }
            if (sliderlocks.TryGetValue(keyboardStr, out slock))
            {
                slock.SliderEnable(isNineKeys);
            }
            if (sliderlocks.TryGetValue(mirrorStr, out slock))
            {
                slock.SliderEnable(mirror);
            }
            if (buttonValues.TryGetValue(ratioStr, out textButton))
            {
                string str = GetAspectStrings()[ratio];
                textButton.SetTextContext(str);
            }
        }
        
    }
}
