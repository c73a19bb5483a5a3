/*
 * Lists the configured background names as scroll-view buttons each time the panel is enabled, and
 * clears them when it is disabled. A pressed button's GameObject name goes to the UGUI_Setting
 * component on settingObject, and then the panel hides itself, which runs OnDisable and removes
 * the list.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using VrPlayer.Library;
using VrPlayer.PlayController;
using VrPlayer.UGUI;

public class UGUI_SettingBackGround : ContentItemHandler
{
    public GameObject settingObject;
    protected UGUI_Setting settingScript;
    public UGUI_SettingBackGround() : base()
    {

    }

    protected override void Awake()
    {
        base.Awake();
        // settingObject must carry a UGUI_Setting, or BackgroundCb fails on its first press.
        settingScript = settingObject.GetComponent<UGUI_Setting>();
    }

    private void OnEnable()
    {
        AddItems(SystemDefaultConfig.backgroundsName, true);
        foreach (GameObject item in items)
        {
            item.GetComponent<MultifunctionalButton>().scrollBtnEvent.AddListener(BackgroundCb);
        }
    }

    private void OnDisable()
    {
        RemoveAllItems();
        foreach (GameObject item in items)
        {
            item.GetComponent<MultifunctionalButton>().scrollBtnEvent.RemoveListener(BackgroundCb);
        }
    }

    private void BackgroundCb(PointerEventData eventData)
    {
        // Uses the object being pressed and falls back to the last pressed one; with neither,
        // nothing is forwarded and the panel stays open.
        string targetName = null;
        if (eventData.pointerPress != null)
        {
            targetName = eventData.pointerPress.name;
        }
        else if (eventData.lastPress)
        {
            targetName = eventData.lastPress.name;
        }
        if (!string.IsNullOrEmpty(targetName))
        {
            LogManager.Debug(" --------- PointerEventData  gameobject = " + targetName);
            settingScript.BackgroundCb(targetName);
            gameObject.SetActive(false);
        }
    }
}
