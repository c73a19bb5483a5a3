/*
 * Lays out string items in a grid and adds them a few at a time across frames. Awake fixes the
 * height of one row from the grid cell and its spacing. GetContentLines turns the item count into
 * a row count. AsyncAddItems starts a coroutine that feeds the inherited AddItem at most
 * DELTA_STEP items per frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace VrPlayer.UGUI
{
    [RequireComponent(typeof(GridLayoutGroup))]
    public class DownloadPathSettingContent : ContentItemHandler
    {
        /// <summary>
        /// Number of items added per frame by ItemsRefresh.
        /// </summary>
        public const int DELTA_STEP = 4;

        private GridLayoutGroup m_GridLayout
        {
            get
            {
                if (_GridLayout == null)
                {
                    _GridLayout = GetComponent<GridLayoutGroup>();
                }
                return _GridLayout;
            }
        }
        private GridLayoutGroup _GridLayout;


        protected override void Awake()
        {
            base.Awake();
            // One row's height is the cell height plus the vertical gap, so a 40-unit cell with 8
            // spacing gives 48.
            templateHeight = m_GridLayout.cellSize.y + m_GridLayout.spacing.y;
        }

        protected override void GetContentLines()
        {
            // Rows are counted only for a fixed column count; for other constraints
            // m_ContentLineCount keeps its previous value.
            if (m_GridLayout.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
            {
                // Ceiling division: 10 items in 4 columns gives 10 / 4 = 2, and the remainder 2
                // adds a third row.
                m_ContentLineCount = items.Count / m_GridLayout.constraintCount;
                if (items.Count % m_GridLayout.constraintCount != 0)
                {
                    m_ContentLineCount++;
                }
            }
        }

        public void AsyncAddItems(string[] contents)
        {
            if (contents != null)
            {
                // The array is cloned so later changes by the caller do not reach the running
                // coroutine.
                StartCoroutine(ItemsRefresh((string[])contents.Clone(), DELTA_STEP));
            }
        }

        IEnumerator ItemsRefresh(string[] contents, int delta)
        {
            int length = 0;
            int time = 0;
            int pos = 0;
            bool start = true;
            if (contents != null)
            {
                length = contents.Length;
                while (start && (length > 0) && (pos <= (length - 1)))
                {
                    // With 10 items and delta 4 this yields batches of 4, 4 and then 10 - 8 = 2,
                    // one batch per frame.
                    if ((pos + delta) > (length - 1))
                    {
                        time = length - pos;
                    }
                    else
                    {
                        time = delta;
                    }
                    while (time-- > 0)
                    {
                        AddItem(contents[pos++]);
                    }
                    // Once every item is added the loop ends after this frame's yield.
                    if (pos == length)
                    {
                        start = false;
                    }
                    yield return null;
                }
            }
        }
    }
}
