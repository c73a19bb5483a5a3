/*
 * Runs a breadcrumb address bar for browsing storage folders. Each crumb is a clone of
 * buttonTemplate parented under the previous crumb, starting from a root "File" crumb, so moving
 * the first crumb scrolls the whole chain. buttonFields keeps the crumbs in order, and
 * addressString holds the path they spell. Choosing a folder from the list (LocalDisplayOptCb)
 * appends a crumb, while choosing a crumb (AddressFieldOptCb) trims the chain back; both reload
 * contents and raise notifies. FieldMoveLeft and FieldMoveRight slide the chain so its right end
 * stays visible without leaving a crumb cut at the left edge.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VrPlayer.Library;

namespace VrPlayer.UGUI
{
    public class AddressController : MonoBehaviour
    {
        public float boundary;
        public string[] contents;
        public GameObject buttonTemplate;
        /// <summary>
        /// Parent for the next crumb: the controller's own GameObject before the first crumb, and
        /// the last crumb after that.
        /// </summary>
        private GameObject m_CurrentOpt;
        private RectTransform m_RectInfo;
        private BoxInfo _holder;
        private Vector3[] corners = new Vector3[4];
        private List<AddressFieldOpt> buttonFields;
        public event NotifyDirChanged notifies;
        public string addressString = string.Empty;
        /// <summary>
        /// Recomputed on every read from the RectTransform's local corners: left is the top-left
        /// corner, right the top-right corner and pos the world position. Scrolling compares only
        /// the x values.
        /// </summary>
        private BoxInfo holder
        {
            get
            {
                if(m_RectInfo == null)
                {
                    m_RectInfo = GetComponent<RectTransform>();
                }
                m_RectInfo.GetLocalCorners(corners);
                _holder.left = corners[1];
                _holder.right = corners[2];
                _holder.pos = m_RectInfo.position;
                return _holder;
            }
        }
        /// <summary>
        /// Skips null or empty names, which drops the empty segment before a leading separator. The
        /// first crumb hangs under the controller itself. Each later crumb is linked as childObject
        /// of the previous last crumb, whose arrow is then shown. The m_CurrentOpt check runs
        /// before buttonFields.Last(), which would throw on the still-empty list.
        /// </summary>
        protected void AddButton(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                var opt = Instantiate(buttonTemplate, m_CurrentOpt.transform);
                opt.name = name;
                AddressFieldOpt component = opt.GetComponent<AddressFieldOpt>();
                opt.SetActive(true);
                if (m_CurrentOpt != gameObject)
                {
                    AddressFieldOpt parent = buttonFields.Last();
                    parent.childObject = opt;
                    parent.EnableArrow(true);
                }
                m_CurrentOpt = opt;
                // Every position update of a crumb runs FieldMoveLeft, keeping the right end in
                // view.
                component.OnPosUpdated += FieldMoveLeft;
                buttonFields.Add(component);
            }
        }

        /// <summary>
        /// Lists the filtered files of the current address when one is set.
        /// </summary>
        public string[] GetFileContext()
        {
            if (!string.IsNullOrEmpty(addressString))
            {
                return Library.Library.GetFilterFiles(addressString).ToArray();
            }
            // After the root crumb the list holds the storage's entries (AddressChangedNotify): its files are the play list
            return Library.Library.GetFilterFiles(SystemDefaultConfig.AndroidRootPath).ToArray();
        }

        private void AddButtons(string[] list)
        {
            foreach (string v in list)
            {
                AddButton(v);
            }
        }

        /// <summary>
        /// Returns null for an empty address. Otherwise it returns files first, then directories,
        /// after appending a separator if the address lacks one, so "dir" is read as "dir" plus the
        /// separator. An empty folder gives an empty array.
        /// </summary>
        protected virtual string[] GetContents(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                LogManager.Error(" Input params");
                return null;
            }
            List<string> contextList = new List<string>();

            address = address.EndsWith(Path.DirectorySeparatorChar.ToString()) ? address : address + Path.DirectorySeparatorChar;
            var files = Library.Library.GetFilterFiles(address);
            var dirs = Library.Library.GetDirectories(address).ToList();
            contextList = ((files != null) && (files.Count > 0)) ? contextList.Concat(files).ToList() : contextList;
            contextList = ((dirs != null) && (dirs.Count > 0)) ? contextList.Concat(dirs).ToList() : contextList;

            return contextList.ToArray();
        }

        /// <summary>
        /// Drops the crumb whose GameObject is obj and every crumb after it, then hides the arrow
        /// of the new last crumb. If obj is not found, nothing is removed.
        /// </summary>
        private void RemoveRangeObjects(GameObject obj)
        {
            int start = -1;
            int length = buttonFields.Count;

            for (start = 0; start < length; start++)
            {
                var go = buttonFields.ElementAt(start).gameObject;
                if (go == obj)
                {
                    buttonFields.RemoveRange(start, buttonFields.Count - start);
                    break;
                }
            }
         
            buttonFields.Last().EnableArrow(false);
        }

        /// <summary>
        /// Rebuilds the path from crumb names, skipping the root crumb at index 0 and putting a
        /// separator before each name. Crumbs File, a, b give "/a/b" on Android, and File alone
        /// gives an empty string.
        /// </summary>
        private string CombineOptionsContext()
        {
            string path = string.Empty;
            if (buttonFields.Count > 1)
            {
                for (int i = 1; i < buttonFields.Count; i++)
                {
                    path = path + Path.DirectorySeparatorChar + buttonFields[i].name;
                }
            }
            return path;
        }

        /// <summary>
        /// After crumbs are removed, slides the chain back right when its first crumb starts left
        /// of the bar. The shift is the smaller of the hidden width on the left and the free room
        /// on the right, reduced by GetCutSize. Example with bar edges at -100 and 100: first crumb
        /// left at -160 and last crumb right at 40 give a gap of 60 and room of 60, so 60 before
        /// the cut. If the last crumb already passes the right edge, the room stays 0 and only the
        /// cut correction applies.
        /// </summary>
        private void FieldMoveRight()
        {
            var fstInOpt = buttonFields.First();
            var currentInOpt = buttonFields.Last();
            var local_right = m_RectInfo.InverseTransformPoint(currentInOpt.posInfo.right).x;
            var local_left = m_RectInfo.InverseTransformPoint(fstInOpt.posInfo.left).x;
            float distance = 0f;

            if ((local_left) < holder.left.x)
            {
                if (holder.right.x > local_right)
                {
                    distance = holder.right.x - local_right;
                }
                var leftGap = holder.left.x - local_left;
                distance = Mathf.Min(leftGap, distance);
                distance -= GetCutSize(distance, false);
                
                Vector3 localPos = m_RectInfo.InverseTransformPoint(fstInOpt.posInfo.pos);
                localPos = Vector3.right * distance + localPos;
                fstInOpt.transform.position = m_RectInfo.TransformPoint(localPos);                
            }
        }

        /// <summary>
        /// Get minimum distance in buttonFields for better position of view
        /// </summary>
        private float GetCutSize(float dis, bool left)
        {
            // Finds the first crumb that would straddle the bar's left edge after a shift of dis
            // (leftward when left is true, rightward otherwise), with each crumb widened by 0.2 on
            // both sides. It returns how far that crumb's widened right edge lies past the edge,
            // or 0 if no crumb straddles it. Example: edge at -100, a leftward dis of 30 and a
            // crumb from -80 to -50 give a span of -110.2 to -79.8, so 20.2. FieldMoveLeft adds
            // this value to push that crumb fully out; FieldMoveRight subtracts it so the crumb
            // stays fully hidden.
            float min = 0;
            var firstOpt = buttonFields.First();
            var x_local = m_RectInfo.InverseTransformPoint(firstOpt.posInfo.left).x;
          
            foreach (var opt in buttonFields)
            {
                float backOffset = 0f;
                float updatedBack = 0f;
                backOffset -= 0.2f;
                updatedBack += 0.2f;
                var localXLeft = m_RectInfo.InverseTransformPoint(opt.posInfo.left).x;
                var localXRight = m_RectInfo.InverseTransformPoint(opt.posInfo.right).x;

                if (left)
                {
                    backOffset = backOffset + localXLeft - dis;
                    updatedBack = updatedBack + localXRight - dis;
                    if ((backOffset <= holder.left.x) && (updatedBack >= holder.left.x))
                    {
                        min = updatedBack - holder.left.x;
                        break;
                    }
                }
                else
                {
                    // When shifting right, the first crumb is skipped; it is recognized by its
                    // left x matching within 1e-7.
                    if (Mathf.Abs(x_local - localXLeft) < 1e-7)
                    {
                        continue;
                    }

                    backOffset = backOffset + localXLeft + dis;
                    updatedBack = updatedBack + localXRight + dis;

                    if (backOffset < holder.left.x && updatedBack > holder.left.x)
                    {
                        min = updatedBack - holder.left.x;
                        break;
                    }
                }
            }
            return min;
        }

        /// <summary>
        /// Subscribed to each crumb's OnPosUpdated; info is not used. When the last crumb's right
        /// edge passes the bar's right edge, the first crumb, and with it the chain, moves left by
        /// the overflow plus the cut size. For example, a right edge at 130 against 100 moves the
        /// chain 30 plus any cut.
        /// </summary>
        private void FieldMoveLeft(BoxInfo info)
        {
            var fstInOpt = buttonFields.First();
            var currentInOpt = buttonFields.Last();
            var local_right = m_RectInfo.InverseTransformPoint(currentInOpt.posInfo.right).x;
            float distance = 0f;

            if (local_right > holder.right.x)
            {
                distance = local_right - holder.right.x;
                distance += GetCutSize(distance, true);
                Vector3 localPos = m_RectInfo.InverseTransformPoint(fstInOpt.posInfo.pos);
                localPos = Vector3.left * distance + localPos;
                fstInOpt.transform.position = m_RectInfo.TransformPoint(localPos);
            }
        }

        /// <summary>
        /// Trims the chain starting at child; child's parent becomes the attach point for new
        /// crumbs and the last crumb. addressString is then rebuilt from the remaining crumbs,
        /// saved as the default path when it is not empty, and the list is reloaded. An empty
        /// address reloads the storage root.
        /// </summary>
        public void AddressFieldOptCb(GameObject child)
        {
            string name = child.name;
            addressString = addressString.Remove(addressString.IndexOf(name));

            m_CurrentOpt = child.transform.parent != null ? child.transform.parent.gameObject : null;
            RemoveRangeObjects(child);
            FieldMoveRight();
            addressString = CombineOptionsContext();
            if(!string.IsNullOrEmpty(addressString))
            {
                Environment.EnvironmentVariable.defaultPath = addressString;
            }
            AddressChangedNotify(addressString);

        }

        /// <summary>
        /// Handles a choice from the entry list. The name is appended to the address with exactly
        /// one separator between them, and only directories are followed. The address, the saved
        /// default path and the new crumb change only when AddressChangedNotify reports success.
        /// For example, address a plus name b gives a, separator, b.
        /// </summary>
        public virtual void LocalDisplayOptCb(string name)
        {

            if (string.IsNullOrEmpty(addressString))
            {
                // After the root crumb the list holds the storage's folders (AddressChangedNotify): open them under it, with its crumbs
                addressString = SystemDefaultConfig.AndroidRootPath;
                AddButtons(addressString.Split(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }));
            }
            string path = (!string.IsNullOrEmpty(addressString) && !addressString.EndsWith(Path.DirectorySeparatorChar.ToString())) ? (addressString + Path.DirectorySeparatorChar.ToString()): addressString;
            path += name;
            if (Library.Library.IsDirectory(path))
            {
                if(AddressChangedNotify(path))
                {
                    addressString = path;
                    if(!string.IsNullOrEmpty(addressString))
                    {
                        Environment.EnvironmentVariable.defaultPath = addressString;
                    }
                    AddButton(name);
                }
            }
        }

        /// <summary>
        /// Reloads contents for path, or for the storage root when path is empty, and passes them
        /// to the notifies subscribers. Returns false when no handler is subscribed or contents is
        /// null; contents has already been replaced by then.
        /// </summary>
        private bool AddressChangedNotify(string path)
        {
            bool notified = true;
            if (!string.IsNullOrEmpty(path))
            {
                contents = GetContents(path);
            }
            else
            {
                contents = GetContents(SystemDefaultConfig.AndroidRootPath);
            }

            if ((notifies != null) && (contents != null))
            {
                notifies(contents);
            }
            else
            {
                LogManager.Error("The notifies isn't be registered");
                notified = false;
            }
            return notified;
        }

        /// <summary>
        /// Creates the crumb list before Start uses it. When the inspector sets no address, it
        /// reopens the saved default path if that directory still exists, otherwise the storage
        /// root, and loads its contents without raising notifies.
        /// </summary>
        void Awake()
        {
            buttonFields = new List<AddressFieldOpt>();

            if(string.IsNullOrEmpty(addressString))
            {
                if (!string.IsNullOrEmpty(Environment.EnvironmentVariable.defaultPath) && Directory.Exists(Environment.EnvironmentVariable.defaultPath))//use the last address
                {
                    addressString = Environment.EnvironmentVariable.defaultPath;
                    contents = GetContents(addressString);
                }
                else//use the default android root path
                {
                    addressString = SystemDefaultConfig.AndroidRootPath;
                    contents = GetContents(addressString);
                }
            }
        }

        // Use this for initialization
        protected virtual void Start()
        {
            m_RectInfo = GetComponent<RectTransform>();
            // Making the controller itself the parent marks the next crumb as the root, which
            // AddButton does not link to a predecessor.
            m_CurrentOpt = gameObject;
            AddButton("File");

            if (!string.IsNullOrEmpty(addressString))
            {
                // Both separator kinds split the address into crumbs after the root. A leading
                // separator gives an empty first segment that AddButton skips, so "/a/b" yields
                // the crumbs File, a, b.
                var folders = addressString.Split(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
                AddButtons(folders);
            }
        }
    }
}
