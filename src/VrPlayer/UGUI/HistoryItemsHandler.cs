/*
 * Fills a scrolling list with entries from the play history each time it is enabled. It skips
 * records still marked as downloading. Awake prepares the template's record handler once. OnEnable
 * builds the items and maps each item to its handler. A repeating check then enables a handler
 * only while its item lies near the visible area of the content rect. OnDisable removes the items
 * and stops the check.
 */
using System.Collections.Generic;
using UnityEngine;
using VrPlayer.DatabaseHelper;
using VrPlayer.Library;

namespace VrPlayer.UGUI
{
    class HistoryItemsHandler : ContentItemHandler
    {
        [Header("Play control game object")]
        public GameObject mediaContextObj;
        public GameObject playControlPanel;
        public GameObject mainMenu;

        private UGUI_RecordHandle templateHander;
        private Dictionary<GameObject, UGUI_RecordHandle> historyItemsDic = new Dictionary<GameObject, UGUI_RecordHandle>();

        protected override void Awake()
        {
            base.Awake();

            // The template's handler gets the shared panel references and starts disabled.
            // ProgressRepeat is what turns each item's handler on.
            templateHander = template.GetComponent<UGUI_RecordHandle>();
            if(templateHander == null)
            {
                templateHander = template.AddComponent<UGUI_RecordHandle>();
            }
            templateHander.mediaContextObj = mediaContextObj;
            templateHander.playControlPanel = playControlPanel;
            templateHander.mainMenu = mainMenu;
            templateHander.enabled = false;
        }

        private void OnEnable()
        {
            // clear item last collection
            historyItemsDic.Clear();

            GameObject item;
            PlayHistory history = new PlayHistory();
            List<PlayHistoryRecord> recordList = new List<PlayHistoryRecord>();

            recordList = history.GetAllRecordsDesc<PlayHistoryRecord>();
            if(recordList != null)
            {
                foreach(PlayHistoryRecord elem in recordList)
                {
                    // Records with Downloading equal to 1 get no list entry.
                    if(elem.Downloading != 1)
                    {
                        item = AddItem(elem.FileName);
                        // add to history dictionary for controll item focus
                        historyItemsDic.Add(item, item.GetComponent<UGUI_RecordHandle>());
                    }
                }
            }
            // The history connection is closed once the records are read, before the visibility
            // check starts.
            history.Close();

            // Runs the visibility check at once and then every second until OnDisable cancels it.
            InvokeRepeating("ProgressRepeat", 0f, 1.0f);
        }

        private void OnDisable()
        {
            RemoveAllItems();
            CancelInvoke("ProgressRepeat");
        }

        /// <summary>
        /// Tests a point against the bounding box of the four corners, widened on each side by the
        /// given fractions of width and height. The test uses strict inequalities, so points on the
        /// widened edge count as outside. Corners spanning x 0..100 and y 0..50 with 0.1 fractions
        /// accept x in (-10, 110) and y in (-5, 55).
        /// </summary>
        private bool PointInRectangle(Vector3 point, Vector3[] fourCorners, float xDeltaPercent, float yDeltaPercent)
        {
            // Anything other than exactly four corners is logged and treated as outside.
            if(fourCorners == null || fourCorners.Length != 4)
            {
                LogManager.Error("Input param (fourCorners) error ");
                return false;
            }

            float min_X = Mathf.Min(fourCorners[0].x, fourCorners[1].x, fourCorners[2].x, fourCorners[3].x);
            float max_X = Mathf.Max(fourCorners[0].x, fourCorners[1].x, fourCorners[2].x, fourCorners[3].x);
            float min_Y = Mathf.Min(fourCorners[0].y, fourCorners[1].y, fourCorners[2].y, fourCorners[3].y);
            float max_Y = Mathf.Max(fourCorners[0].y, fourCorners[1].y, fourCorners[2].y, fourCorners[3].y);
            float delataX = Mathf.Abs(max_X - min_X) * xDeltaPercent;
            float delataY = Mathf.Abs(max_Y - min_Y) * yDeltaPercent;
            
            min_X = min_X - delataX;
            max_X = max_X + delataX;
            max_Y = max_Y + delataY;
            min_Y = min_Y - delataY;


            if (point.x > min_X && point.x < max_X && point.y > min_Y && point.y < max_Y)
            {
                return true;
            }
            return false;
        }

        private void ProgressRepeat()
        {
            UGUI_RecordHandle content;
            int length = items.Count;
            int i;
            Vector3[] corners = new Vector3[4];
            Vector3 targetPos = Vector3.zero;

            for (i = 0; i < length; ++i)
            {
                if(historyItemsDic.TryGetValue(items[i], out content))
                {
                    // Corners and item position are both taken in the content rect's local space
                    // so they can be compared directly.
                    baseContentRect.GetLocalCorners(corners);
                    targetPos = baseContentRect.InverseTransformPoint(items[i].transform.position);
                    
                    // A 10% margin keeps handlers of items just past the edge enabled as well.
                    if (PointInRectangle(targetPos, corners, 0.1f, 0.1f))
                    {
                        content.enabled = true;
                    }
                    else
                    {
                        content.enabled = false;
                    }
                }
            }
        }
    }
}
