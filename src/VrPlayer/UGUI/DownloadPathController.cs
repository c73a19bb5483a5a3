/*
 * Maintains the breadcrumb trail for choosing a download folder and publishes the subfolders of
 * the current folder. Crumb buttons are instantiated from a template, each as a child of the
 * previous one, and tracked in order in buttonFields, so moving the first crumb moves the whole
 * trail. addressString holds the current folder. Every change goes through AddressChangedNotify,
 * which lists subfolders (hiding any whose path contains MMDownload) and raises notifies.
 * FieldMoveLeft and FieldMoveRight slide the trail so its end stays within this rect. A 0.1 s poll
 * mirrors address and environment-path changes onto the selectable item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace VrPlayer.UGUI
{


    public class DownloadPathController : MonoBehaviour
    {
        //----------------------------------------------------Variables----------------------------------------------------
        public GameObject       selectable;
        public float            boundary;
        /// <summary>
        /// Latest subfolder list; null when the last listed directory did not exist.
        /// </summary>
        public string[]         contents;
        public GameObject       buttonTemplate;

        /// <summary>
        /// Empty when only the root crumb is left (see CombineOptionsContext); LocalDisplayOptCb
        /// then restarts from /sdcard.
        /// </summary>
        public string           addressString = string.Empty;

        /// <summary>
        /// Parent for the next crumb: this GameObject for the first one, then each newly added
        /// crumb.
        /// </summary>
        GameObject              m_CurrentOpt;       // Current option panel
        RectTransform m_RectInfo = null;
        BoxInfo _holder;
        // Record text(number) recursion field, contain next field pointer RectTransform position  
        List<DownloadPathField> buttonFields;
        /// <summary>
        /// Raised with the new folder list on each address change; listeners rebuild their item
        /// lists from it.
        /// </summary>
        public event NotifyDirChanged notifies;
        DownloadSelectableItemHandler selectableScript;

        Vector3[] corners = new Vector3[4];
        /// <summary>
        /// Starts null, so the first poll always counts as a change, because Equals(null) is false.
        /// </summary>
        string oldAddress;

        string oldEnvPath = string.Empty;
        //----------------------------------------------------Variables----------------------------------------------------


        //----------------------------------------------------Property----------------------------------------------------
        BoxInfo holder
        {
            // Corners are in this rect's local space, matching the InverseTransformPoint values
            // they are compared with. pos is a world position. The shared _holder struct is
            // refilled on every read.
            get
            {
                // excute when it was called first time
                // GameObject. GetComponent<T> is not method that used as much 
                if (m_RectInfo == null)
                    m_RectInfo = GetComponent<RectTransform>();

                // Local corners 
                m_RectInfo.GetLocalCorners(corners);
                // index 0 for left bottom position
                // index 1 for left top position
                // index 2 for right top position
                // index 3 for right bottom position
                _holder.left = corners[1];
                _holder.right = corners[2];
                _holder.pos = m_RectInfo.position;

                return _holder;
            }
        }

        //----------------------------------------------------Property----------------------------------------------------

        //----------------------------------------------------Logic----------------------------------------------------
        // Create option button insert vertical layout group
        protected void AddButton(string name)
        {
            // Empty names are skipped. This matters because splitting "/sdcard" gives "" and
            // "sdcard", and only "sdcard" becomes a crumb.
            if (!string.IsNullOrEmpty(name))
            {
                // Creating the crumb under the previous crumb is what makes moving the first crumb
                // shift all of them.
                GameObject buttonObject = Instantiate(buttonTemplate, m_CurrentOpt.transform);
                buttonObject.name = name;
                DownloadPathField newOpt;
                newOpt = buttonObject.GetComponent<DownloadPathField>();
                buttonObject.SetActive(true);

                // From the second crumb on, the previous crumb records this one as its child,
                // shows its arrow and becomes clickable. The newest crumb stays non-interactive
                // (see below), so only earlier crumbs can be clicked.
                if (m_CurrentOpt != gameObject)
                {
                    DownloadPathField lastOpt;
                    lastOpt = buttonFields.Last();
                    lastOpt.childObject = buttonObject;
                    lastOpt.EnableArrow(true);
                    lastOpt.EnableInteract();
                }

                m_CurrentOpt = buttonObject;
                // DownloadPathField raises this once in its Start, after its position is set, so
                // overflow is checked after each addition.
                newOpt.OnPosUpdated += FieldMoveLeft;
                buttonFields.Add(newOpt);

                newOpt.DisableInteract();
            }
        }

        /// <summary>
        /// Returns null when no address is set; otherwise the filtered files of the current folder.
        /// </summary>
        public string[] GetFileContext()
        {
            if (!string.IsNullOrEmpty(addressString))
            {
                return Library.Library.GetFilterFiles(addressString).ToArray();
            }
            else
            {
                return null;
            }
        }

        void AddButtons(string[] list)
        {
            foreach (string name in list)
            {
                AddButton(name);
            }
        }

        /// <summary>
        /// Remove element from one and the last
        /// </summary>
        /// <param name="obj"></param>
        void RemoveRangeObjects(GameObject obj)
        {
            // Removes the field whose GameObject is obj together with every field after it; if obj
            // is not found the list stays unchanged. For [File, sdcard, A, B] with obj = A, only
            // File and sdcard remain. The new last field then hides its arrow.
            int index = -1;
            int count = buttonFields.Count;

            // Delete current button object and its child object
            for (index = 0; index < count; ++index)
            {
                var fieldObject = buttonFields.ElementAt(index).gameObject;
                if (fieldObject == obj)
                {
                    buttonFields.RemoveRange(index, buttonFields.Count - index);
                    break;
                }

            }

            // Assumes at least the root crumb added in Start is still in the list.
            buttonFields.Last().EnableArrow(false);
        }

        /// <summary>
        /// Construct full path string
        /// </summary>
        /// <returns></returns>
        private string CombineOptionsContext()
        {
            // Builds the path from the crumb names. It skips index 0 (the root "File" crumb) and
            // any crumb named MMDownload, ends each part with a separator and adds a leading one.
            // [File, sdcard, Movies] gives "/sdcard/Movies/". With only the root crumb the result
            // is empty.
            string result = string.Empty;
            int index = 0;


            if (buttonFields.Count > 1)
            {
                // Ignore item Mobile System Storage address string
                for (index = 1; index < buttonFields.Count; ++index)
                {
                    string name = buttonFields[index].name;
                    if (!name.Equals("MMDownload"))
                    {
                        result += name + Path.DirectorySeparatorChar;
                    }
                }

                if (!result.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    result = result.Insert(0, Path.DirectorySeparatorChar.ToString());
                }
            }

            return result;
        }

        //----------------------------------------------------Option Animation ----------------------------------------------------
        // Shift to right
        void FieldMoveRight()
        {
            // Fetch first and last element
            var first = buttonFields.First();
            var last = buttonFields.Last();
            // Set to local pos that inverse transfrom of world coord
            float rLocalPos = m_RectInfo.InverseTransformPoint(last.posInfo.right).x;
            float lLocalPos = m_RectInfo.InverseTransformPoint(first.posInfo.left).x;
            float offset = 0.0f;

            if (lLocalPos < holder.left.x)
            {
                // Choose a minimum count one for offset operation
                if (holder.right.x > rLocalPos)
                {
                    offset = holder.right.x - rLocalPos;
                }

                // Example: first left edge at -150 and holder left at -100 give a hidden width of
                // 50; last right edge at 180 and holder right at 200 give free space of 20; the
                // trail then moves 20, minus the cut size.
                float middle = holder.left.x - lLocalPos;
                offset = Mathf.Min(middle, offset);
                offset -= GetCutSize(offset, false);

                Vector3 pos = m_RectInfo.InverseTransformPoint(first.posInfo.pos);
                
                pos = Vector3.right * offset + pos;
                // Only the first crumb is moved in world space; the rest follow as its
                // descendants.
                first.transform.position = m_RectInfo.TransformPoint(pos);
            }
        }

        /// <summary>
        /// Solve problem back to the interval
        /// </summary>
        /// <returns>Return the size that you calculates</returns>
        float GetCutSize(float dis, bool left)
        {
            float size = 0.0f;
            float deviation = 0.2f;

            DownloadPathField first = buttonFields.First();
            float lBase = m_RectInfo.InverseTransformPoint(first.posInfo.left).x;

            foreach (DownloadPathField field in buttonFields)
            {
                float leftEdge = 0;
                float rightEdge = 0;

                // Floating point data type has deviation with calculation
                // Cut will cause subscript value fill up phenomeno
                leftEdge -= deviation;
                rightEdge += deviation;

                float localLeft = m_RectInfo.InverseTransformPoint(field.posInfo.left).x;
                float localRight = m_RectInfo.InverseTransformPoint(field.posInfo.right).x;
                // Search bubble,find solve operation current problem back to interval wcoding
                // Current object left point x value not less than holder left point x value
                // Next field right point x value not more than holder left point x value 
                if (left)
                {
                    // Leftward case. A crumb at -90..-30 with dis 40 becomes -130.2..-69.8 after
                    // widening. Against a holder left of -100 this gives a size of 30.2.
                    leftEdge += localLeft - dis;
                    rightEdge += localRight - dis;

                    // Header active while make callback
                    if (leftEdge <= holder.left.x)
                    {
                        if (rightEdge >= holder.left.x)
                        {
                            size = rightEdge - holder.left.x;
                            break;
                        }
                    }
                }
                else
                {
                    // In the rightward case the first crumb is skipped, identified by its left x
                    // matching lBase within tolerance.
                    if (Mathf.Abs(lBase - localLeft) < 0.0000001f)
                        continue;
                    leftEdge += localLeft + dis;
                    rightEdge += localRight + dis;

                    // Header active while make callback
                    if (leftEdge < holder.left.x)
                    {
                        if (rightEdge > holder.left.x)
                        {
                            size = rightEdge - holder.left.x;
                            break;
                        }
                    }
                }
            }

            return size;
        }

        // Shift to left while holder right point position is not more than last item x position inverse
        private void FieldMoveLeft(BoxInfo info)
        {
            var first = buttonFields.First();
            var last = buttonFields.Last();
            float rLocalPos = m_RectInfo.InverseTransformPoint(last.posInfo.right).x;

            float offset = 0.0f;

            if (rLocalPos > holder.right.x)
            {
                offset = rLocalPos - holder.right.x;
                offset += GetCutSize(offset, true);

                Vector3 local = m_RectInfo.InverseTransformPoint(first.posInfo.pos);
                local = Vector3.left * offset + local;
                first.transform.position = m_RectInfo.TransformPoint(local);
            }
        }

        /// <summary>
        /// CallBack when Address field button has been pressed
        /// </summary>
        /// <param name="child"></param>
        public void AddressFieldOptCb(GameObject child)
        {
            // child is the crumb after the one that was clicked. Its parent is the clicked crumb,
            // which becomes the attach point for the next AddButton.
            m_CurrentOpt = child.transform.parent != null ? child.transform.parent.gameObject : null;

            // Operation ap Gui
            RemoveRangeObjects(child);
            // The order matters: the list is trimmed before the shift and the path rebuild, so
            // both work only on the crumbs that remain. DownloadPathField destroys child after
            // this returns.
            FieldMoveRight();

            addressString = CombineOptionsContext();

            AddressChangedNotify(addressString);
        }

        /// <summary>
        /// Local add button interface
        /// </summary>
        /// <param name="name"></param>
        public virtual void LocalDisplayOptCb(string name)
        {
            // Entering a row name appends it to the address, so "/sdcard" plus "Movies" gives
            // "/sdcard/Movies". The address and crumb are committed only if the result is a
            // directory and the notification succeeds.
            if (string.IsNullOrEmpty(addressString))
            {
                // After the root crumb the grid holds the folders of /sdcard (AddressChangedNotify): open them under it, with its crumbs
                addressString = "/sdcard";
                AddButtons(addressString.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
            }
            string newAddr = this.addressString;

            if (!string.IsNullOrEmpty(newAddr))
            {
                if (!newAddr.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    newAddr += Path.DirectorySeparatorChar;
            }

            newAddr += name;

            if (Library.Library.IsDirectory(newAddr))
            {
                if (AddressChangedNotify(newAddr))
                {
                    addressString = newAddr;
                    AddButton(name);
                }
            }
        }

        /// <summary>
        /// Notify to item scripts that content manager create a task
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool AddressChangedNotify(string path)
        {
            // Returns false, with an error logged, when nothing is subscribed or the listing is
            // null. contents is overwritten either way, possibly with null.
            bool result = true;

            if (!string.IsNullOrEmpty(path))
            {
                contents = GetContents(path);
            }
            else
            {
                contents = GetContents("/sdcard");
            }

            if (notifies != null && contents != null)
            {
                notifies(contents);
            }
            else
            {
                Library.LogManager.Error("The notifies isn't be registered");
                result = false;
            }

            return result;
        }
        //----------------------------------------------------Option Animation ----------------------------------------------------

        private void Awake()
        {
            // With no preset address, the parent of the saved download path is used when that path
            // contains MMDownload and exists, so "/sdcard/Movies/MMDownload" gives
            // "/sdcard/Movies". Otherwise it falls back to /sdcard.
            string downloadPath = string.Empty;

            selectableScript = selectable.GetComponent<DownloadSelectableItemHandler>();
            buttonFields = new List<DownloadPathField>();

            if (string.IsNullOrEmpty(addressString))
            {
                downloadPath = Environment.EnvironmentVariable.downloadPath;
                if (!string.IsNullOrEmpty(downloadPath) && downloadPath.Contains("MMDownload")
                    && Directory.Exists(downloadPath))
                {
                    addressString = Path.GetDirectoryName(downloadPath);
                    contents = GetContents(addressString);
                }
                else
                {
                    contents = GetContents("/sdcard");
                    addressString = "/sdcard";
                }
            }
        }

        void OnEnable()
        {
            // Polls every 0.1 s only while enabled; OnDisable cancels it.
            InvokeRepeating("MonitorAddressChanged", 0f, 0.1f);
        }

        void OnDisable()
        {
            CancelInvoke("MonitorAddressChanged");
        }

        /// <summary>
        /// True when "contains MMDownload" matches equal; null or empty counts as not containing
        /// it. GetContents passes false to keep only entries without MMDownload.
        /// </summary>
        bool Predicate(string compare, bool equal)
        {
            bool hasDownloadBase = false;

            if (!string.IsNullOrEmpty(compare) && compare.Contains("MMDownload"))
            {
                hasDownloadBase = true;
            }
            else
            {
                hasDownloadBase = false;
            }

            return hasDownloadBase == equal;
        }

        protected void Start()
        {
            // Builds the root "File" crumb and then one crumb per non-empty path segment.
            // "/sdcard/Movies" gives File, sdcard, Movies.
            m_RectInfo = GetComponent<RectTransform>();

            m_CurrentOpt = gameObject;
            AddButton("File");
            if(!string.IsNullOrEmpty(addressString))
                AddButtons(addressString.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }

        /// <summary>
        /// Logs and returns null for an empty or missing directory. A trailing separator is added
        /// before listing.
        /// </summary>
        string[] GetContents(string address)
        {
            if (string.IsNullOrEmpty(address) || !Directory.Exists(address))
            {
                Library.LogManager.Error(" Error input params");
                return null;
            }
            address = address.EndsWith(Path.DirectorySeparatorChar.ToString()) ? address :
               address + Path.DirectorySeparatorChar;

            string[] result = Library.Library.GetDirectories(address);

            if (result != null)
            {
                result = result.Where((string context) =>
                {
                    return Predicate(context, false);
                }).ToArray();
            }

            return result;
        }

        void MonitorAddressChanged()
        {
            // On any address change the selectable is shown for a non-empty address and hidden for
            // an empty one, and its image is refreshed.
            if (!addressString.Equals(oldAddress))
            {
                if (string.IsNullOrEmpty(addressString))
                {
                    if (selectable.activeSelf)
                        selectable.SetActive(false);
                }
                else
                {
                    if(!selectable.activeSelf)
                        selectable.SetActive(true);
                }
                selectableScript.ChangeDownloadImage(addressString);
                oldAddress = addressString;
            }

            string path = Environment.EnvironmentVariable.downloadPath;
            if (!string.IsNullOrEmpty(path) && !path.Equals(oldEnvPath))
            {
                // Doubled separators are collapsed before the value is stored, so
                // "/sdcard//MMDownload" is recorded as "/sdcard/MMDownload".
                path = path.Replace(Path.DirectorySeparatorChar + Path.DirectorySeparatorChar.ToString(),
                    Path.DirectorySeparatorChar.ToString());

                selectableScript.ChangeDownloadImage(addressString);
                oldEnvPath = path;
            }
        }
    }   // class DownloadPathController
}       // end namespace
