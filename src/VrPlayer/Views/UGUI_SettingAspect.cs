/*
 * Turns every TextColoredButton child into an aspect choice: on pointer up, the pressed object's
 * name is posted as a RatioCb notification through the default NotificationCenter, and the panel
 * hides itself. Each enable refreshes the Aspect_Auto label from the current language's auto text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VrPlayer.Library;
using VrPlayer.UGUI;

namespace VrPlayer.Views
{ 
    public class UGUI_SettingAspect : MonoBehaviour
    {
        private TextColoredButton[] textFronts;

        private void Start()
        {
            // Only the children present at Start are hooked, and only once.
            textFronts = GetComponentsInChildren<TextColoredButton>();

            foreach (var item in textFronts)
            {
                item.SetTriggerAction(EventTriggerType.PointerUp, AspectButtonCb);
            }
            
        }

        private void OnEnable()
        {
            var autoText = transform.Find("Aspect_Auto/Label").GetComponent<Text>();
            autoText.text = VrPlayer.Front.MenuOptionString.m_CurrentLanguage.auto;
        }

        public void AspectButtonCb(PointerEventData eventData)
        {
            LogManager.Debug("-------- aspect = " + eventData.pointerPress.name);
            NotificationCenter.DefaultCenter().PostNotification(this, "RatioCb", eventData.pointerPress.name);

            gameObject.SetActive(false);
        }
    }
   
}
