/*
 * Scrolling list of history rows, each driven by a BrowserHistoryHandler.
 */
using UnityEngine;

namespace VrPlayer.UGUI
{
    public class BrowseHistoryContent : UILoopContent<BrowserHistoryHandler>
    {
    }

}
