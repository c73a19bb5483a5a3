/*
 * Loop list of BookmarkItemHandler rows for bookmarks, with no members of its own.
 */
namespace VrPlayer.UGUI
{
    using UnityEngine;
    using VrPlayer.DatabaseHelper;
    public class BookmarkDisplayContent : UILoopContent<BookmarkItemHandler>
    {
      
    }
}
