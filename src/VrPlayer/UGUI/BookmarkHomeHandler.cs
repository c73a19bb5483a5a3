/*
 * Fixed home page entry in the bookmark list: its label shows the configured home page address,
 * and clicking it opens the browser panel and then posts that address through a "BrowserParamCb"
 * notification.
 */
namespace VrPlayer.UGUI
{
    using UnityEngine;
    using UnityEngine.UI;
    using VrPlayer.DatabaseHelper;
    using VrPlayer.Environment;
    using VrPlayer.Library;
    using VrPlayer.Views;

    [RequireComponent(typeof(Button))]
    public class BookmarkHomeHandler : BrowserItemHandler
    {
        protected override void UpdateAddressContext()
        {
            context.text = EnvironmentVariable.homePageAddress;
        }

        public override void OnScrollButtonClick()
        {
            ViewRoot.instance.OnClickUi(new UGUI_BrowserPanelContext());
            NotificationCenter.DefaultCenter().PostNotification(this, "BrowserParamCb", EnvironmentVariable.homePageAddress);
        }
    }
}
