/*
 * Keeps a vertical list of template clones under a content object and resizes that content after
 * every add or remove. AddItem and RemoveItem update the items list, recount lines through the
 * overridable GetContentLines, and then call AdjustScrollRect. AdjustScrollRect compares the
 * needed height with the content height captured in Awake to decide whether vertical scrolling is
 * on. Awake must run before any item is added, since it records the template height and that
 * reference size.
 */
using System.Collections.Generic;
namespace VrPlayer.UGUI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class ContentItemHandler : MonoBehaviour {
        public GameObject contentObject;
        public GameObject template;
        public GameObject scrollView;
        public Vector2 contentSize;
        public float templateHeight;

        public List<GameObject> items  = new List<GameObject>();

        private VerticalLayoutGroup verticalLayout;
        protected RectTransform baseContentRect;

        private RectTransform _ContentRect;
        private Text _templateText;
        private ScrollRect _ScrollRect;

        /// <summary>
        /// Component lookups are cached on first use, so each needs its inspector object assigned
        /// beforehand.
        /// </summary>
        private RectTransform m_ContentRect{
            get{
                if(_ContentRect == null)
                {
                    _ContentRect = contentObject.GetComponent<RectTransform>();
                }
                return _ContentRect;
            }
        }

        private Text templateText{
            get{
                if(_templateText == null)
                {
                    _templateText = template.transform.GetComponentInChildren<Text>(true);
                }

                return _templateText;
            }
        }

        private ScrollRect m_ScrollRect{
            get{
                if(_ScrollRect == null)
                {
                    _ScrollRect = scrollView.GetComponent<ScrollRect>();
                }
                return _ScrollRect;
            }
        }

        protected int m_ContentLineCount;

        protected virtual void Awake() {
            templateHeight = template.GetComponent<RectTransform>().rect.height;
            verticalLayout = contentObject.GetComponent<VerticalLayoutGroup>();
            contentSize = m_ContentRect.rect.size;
            baseContentRect = scrollView.GetComponent<RectTransform>();
        }

        protected virtual void GetContentLines() {
            m_ContentLineCount = items.Count;
        }

        private void AdjustScrollRect() {
            int lineCount, contentHeight;
            lineCount = m_ContentLineCount;
            // Example: 5 lines, template height 40, top padding 10 and spacing 5 give 200 + 10 +
            // 25 = 235. Lines times template height and padding plus spacing are each truncated to
            // an int separately.
            contentHeight = (int) (lineCount * templateHeight);
            if(verticalLayout != null)
            {
                contentHeight += (int)(verticalLayout.padding.top + lineCount * verticalLayout.spacing);
            }
            // Against a reference height of 200, 235 overflows, so the content grows to 235 pinned
            // to the parent's bottom edge and scrolls. Otherwise it keeps its original height and
            // scrolling is off.
            if (contentSize.y < contentHeight) // content增加之后实际高度大于viewport高度：让content具有可滑动
            {
                lineCount++;
                m_ContentRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, contentHeight);
                m_ScrollRect.vertical = true;
            }
            else // content增加之后实际高度小于viewport高度：让content不可滑动
            {
                m_ContentRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, contentSize.y);
                m_ScrollRect.vertical = false;
            }
        }

        public GameObject AddItem(string name) {
            // Clones are parented under the content object and activated, so the template itself
            // can stay inactive.
            GameObject newItem = Instantiate(template, contentObject.transform);
            newItem.name = name;
            newItem.SetActive(true);

            items.Add(newItem);

            GetContentLines();

            AdjustScrollRect();
            return newItem;
        }

        public void AddItems(string[] contents, bool setText = false)
        {
            if(contents != null)
            {
                foreach (var item in contents)
                {
                    // The text goes onto the template before cloning so the clone inherits it; the
                    // template keeps the last text written.
                    if(setText)
                    {
                        templateText.text = item;
                    }
                    AddItem(item);
                }
            }
        }

        public void AddItems(string[] contents, string[] contexts){
            // Pairs names with label texts by index; null arrays or arrays of unequal length add
            // nothing.
            if(contents != null && contexts!=null&& contents.Length == contexts.Length)
            {

                int len = contents.Length;
                for (int i = 0; i < len; i++)
                {
                    templateText.text = contexts[i];
                    AddItem(contents[i]);
                }
            }
        }

        public void RemoveItem(GameObject target) {
            int itemSubIndex = items.IndexOf(target);
            // Every row from the target's index onward, including the target, moves up by one
            // template height to close the gap.
            for (int i = itemSubIndex; i < items.Count; i++) {
                items[i].transform.localPosition += new Vector3(0, templateHeight, 0);
            }

            items.Remove(target);
            Destroy(target);
            GetContentLines();
            AdjustScrollRect();
        }

        public void RemoveAllItems() {
            int i = 0;
            // Iterates over a copy because RemoveItem changes items while the loop runs.
            GameObject[] array = items.ToArray();
            for( i =0;i < array.Length; i++)
            {
                RemoveItem(array[i]);
            }
        }
    }

}
