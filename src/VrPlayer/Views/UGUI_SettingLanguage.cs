/*
 * Fills the scroll list on each enable with one button per entry of MenuOptionString.mappingTable,
 * passing its keys and values as two arrays. A press posts a LanguageCb notification carrying the
 * pressed object's name and hides the panel, which clears the list through OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using VrPlayer.Front;
using VrPlayer.Library;
using VrPlayer.UGUI;

namespace VrPlayer.Views
{ 
    public class UGUI_SettingLanguage : ContentItemHandler
    {
        public UGUI_SettingLanguage() : base()
        {

        }

        private void OnEnable()
        {
            string[] languageName = new List<string>(MenuOptionString.mappingTable.Keys).ToArray();
            string[] acutalName = new List<string>(MenuOptionString.mappingTable.Values).ToArray();
            AddItems(languageName, acutalName); 
            foreach (GameObject item in items)
            {
                item.GetComponent<MultifunctionalButton>().scrollBtnEvent.AddListener(LanguageButtonCb);
            }

          
        }

        private void OnDisable()
        {
            RemoveAllItems();
            foreach (GameObject item in items)
            {
                item.GetComponent<MultifunctionalButton>().scrollBtnEvent.RemoveListener(LanguageButtonCb);
            }
        }

        public void LanguageButtonCb(PointerEventData data)
        {
            // Starts empty, so if there is neither pointerPress nor lastPress, a LanguageCb with
            // an empty name is still posted and the panel still closes.
            string name = string.Empty;
            if (data.pointerPress != null)
            {
                name = data.pointerPress.name;
            }
            else if (data.lastPress)
            {
                name = data.lastPress.name;
            }
            
            NotificationCenter.DefaultCenter().PostNotification(this, "LanguageCb",name);

            gameObject.SetActive(false);
        }
    }
}
