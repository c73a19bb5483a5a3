/*
 * Tracks which playlist entry is playing and steps forward or backward through a private copy of
 * the list, wrapping around at either end. Next and Prev move current and report the new path and
 * whether it counts as complete. They skip entries that are complete but for which Library.IsFile
 * is false. GetFileStatus reports the same flag for current without moving.
 */
using System.Collections.Generic;
using VrPlayer.Library;
using VrPlayer.Environment;
using VrPlayer.Browser;

namespace VrPlayer.UGUI
{
    public class PlayContext 
    {
        public string current;
        public List<ProgramInfo> playList;

        /// <summary>
        /// Leaves playList null, so Next, Prev and GetFileStatus need the other constructor and a
        /// non-empty list.
        /// </summary>
        public PlayContext() {
            current = string.Empty;
            playList = null;
        }

        public PlayContext(string current, List<ProgramInfo> playList) {
            this.current = current;
            // Copies the list, so later changes to the caller's list do not shift the indices used
            // here.
            this.playList = new List<ProgramInfo>( playList );
        }

        public void Next( out string path, out bool complete, int tried = 0 ) {
            // If current is not in the list, FindIndex gives -1, so the step below lands on index
            // 0.
            int currIdx = playList.FindIndex( elem => elem.path.Equals( current ) );

            if ( (currIdx + 1) < playList.Count) {
                path = playList[ currIdx + 1 ].path;
                complete = playList[ currIdx + 1 ].complete;
                current = path;
            } else {
                path = playList[ 0 ].path;
                complete = playList[ 0 ].complete;
                current = path;
            }
            // An entry not flagged complete still counts as complete once the download manager no
            // longer has it queued.
            if (!complete) {
                complete = !DownloadManager.instance.IsDownloadingQueue(current);
            }
            // Each skip raises tried, so at most playList.Count entries are visited. With 3
            // entries, the calls run with tried 0, 1 and 2, and stop there because 2 + 1 is not
            // below 3.
            if (complete && !Library.Library.IsFile(current) && tried + 1 < playList.Count) {
                Next(out path, out complete, tried + 1);
            }
        }

        public void Prev(out string path, out bool complete, int tried = 0) {
            int currIdx = playList.FindIndex( elem => elem.path.Equals( current ) );

            if (currIdx > 0) {
                path = playList[ currIdx - 1].path;
                complete = playList[ currIdx - 1 ].complete;
                current = path;
            } else {
                path = playList[ playList.Count - 1 ].path;
                complete = playList[ playList.Count - 1 ].complete;
                current = path;
            }
            if (!complete) {
                complete = !DownloadManager.instance.IsDownloadingQueue(current);
            }
            if (complete && !Library.Library.IsFile(current) && tried + 1 < playList.Count) {
                Prev(out path, out complete, tried + 1);
            }
        }

        public void GetFileStatus(out bool complete) {
            int currIdx = playList.FindIndex( elem => elem.path.Equals( current ) );
            if (currIdx >= 0) {
                complete = playList[ currIdx ].complete;
            } else {
                complete = true;
            }
            if (!complete) {
                complete = !DownloadManager.instance.IsDownloadingQueue(current);
            }
        }

    }
}
