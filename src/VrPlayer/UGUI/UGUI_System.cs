/*
 * Static helpers that look up a named child under parent with transform.Find, then either attach a
 * callback to it or return its dropdown component.
 */
namespace VrPlayer.UGUI
{
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using VrPlayer.Library;
    using UnityEngine.EventSystems;
    using VrPlayer.Front;

    // function to seting ui component
    class UGUI_System
    {
        public static void SetCustomButtonListener(GameObject parent, string child, UnityAction<PointerEventData> callback)
        {
            // The child path must exist; otherwise Find returns null and reading gameObject throws
            // a NullReferenceException.
            GameObject childObj = parent.transform.Find(child).gameObject;
            TextColoredButton button = childObj.GetComponent<TextColoredButton>();
            button.SetTriggerAction(EventTriggerType.PointerUp, callback);
        }
        public static void SetButtonListener(GameObject parent, string child, UnityAction callback)
        {
            GameObject childObj = parent.transform.Find(child).gameObject;
            Button button = childObj.GetComponent<Button>();
            // AddListener accumulates, so calling this twice for one button runs the callback
            // twice per click.
            button.onClick.AddListener(callback);
        }
        public static UIDropdownActions GetDropdownActions(GameObject parent, string child)
        {
            LogManager.Debug("-------- GetDropdownActions -----");
            GameObject childObj = parent.transform.Find(child).gameObject;
            return childObj.GetComponent<UIDropdownActions>();
        }
    }
}
