/*
 * Builds the subtitle-encoding option list when the panel is enabled and removes it when disabled.
 * The names come from SimpleJsonWrapper for the current language. Each item gets a
 * SubtitleCodecCallback wired to moreSetting and a MultifunctionalButton, and the item for
 * PlayControl's current code page is drawn pressed.
 */
namespace VrPlayer.UGUI
{
    using UnityEngine;
    using VrPlayer.Front;
    using VrPlayer.Library;
    using VrPlayer.PlayController;

    public class SubtilteCodecHandler : ContentItemHandler
    {
        public GameObject moreSetting;
        private string[] codecs;
        private const string defaultCode = "UTF-8";

        protected override void Awake()
        {            
            base.Awake();
        }

        /// <summary>
        /// Components already on the item are kept rather than duplicated.
        /// </summary>
        private void RegisterCallback(GameObject target)
        {
            string code = string.Empty;
            string name = target.name;

            SubtitleCodecCallback callback = target.GetComponent<SubtitleCodecCallback>();
            if (callback == null)
            {
                callback = target.AddComponent<SubtitleCodecCallback>();
            }
            callback.moreSetting = moreSetting;

            MultifunctionalButton btn = target.GetComponent<MultifunctionalButton>();
            if (btn == null)
            {
                btn = target.AddComponent<MultifunctionalButton>();
            }

            code = PlayControl.instance.GetCodePage();          
            // If PlayControl reports a code page, only the item with exactly that name is pressed.
            // If it reports none, the item named UTF-8 is pressed, so a list without that name
            // then shows no pressed item.
            if ((!string.IsNullOrEmpty(code) && code.Equals(name)) || (string.IsNullOrEmpty(code) && name.Equals(defaultCode)))
            {
                btn.SetPressedColor();
            }
        }

        private void AddOptions()
        {
            codecs = SimpleJsonWrapper.GetCodecType(MenuOptionString.GetCurrentLangType());
            string[] temp = null;
            // A null or empty codec list adds no items and leaves the list blank. Otherwise the
            // names are copied into a new array before being handed to AddItems.
            if (codecs != null && codecs.Length > 0)
            {
                temp = new string[codecs.Length];
                codecs.CopyTo(temp, 0);
                AddItems(temp, true);

                foreach (GameObject each in items)
                {
                    RegisterCallback(each);
                }
            }
        }

        protected void OnEnable()
        {
            AddOptions();
        }

        protected void OnDisable()
        {
            RemoveAllItems();
        }
    }
}
