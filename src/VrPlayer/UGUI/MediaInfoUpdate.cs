/*
 * Shows a media file's properties in a panel of labelled text fields. Start maps each child Text
 * whose trimmed name equals one of six ItemsTitle keys to the Text on its first child, which holds
 * the value. RefrashMediaInfo then writes name, resolution, format, tracks, subtitles and frame
 * rate through SetContext, using those keys.
 */
namespace VrPlayer.UGUI
{ 
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using VrPlayer.Front;
    using VrPlayer.Library;

    public class MediaInfoUpdate : MonoBehaviour
    {
        private Dictionary<string, Text> displays = new Dictionary<string, Text>();

        private string mediaName = ItemsTitle.mainMediaProg;
        private string mediaFormat = ItemsTitle.mainMediaFormat;
        private string mediaTracks = ItemsTitle.mainMediaTracks;
        private string mediaFrameRate = ItemsTitle.mainMediaFrameRate;
        private string mediaResolution = ItemsTitle.mainMediaResolution;
        private string mediaSubtitles = ItemsTitle.mainMediaSubtitles;

        private void Start()
        {
            List<Text> texts = new List<Text>();

            transform.GetComponentsInChildren(texts);
            foreach (Text t in texts)
            {
                string textName = t.name;

                if (textName.Trim().Equals(this.mediaName) ||
                    textName.Trim().Equals(this.mediaFormat) ||
                    textName.Trim().Equals(this.mediaTracks) ||
                    textName.Trim().Equals(this.mediaFrameRate) ||
                    textName.Trim().Equals(this.mediaResolution) ||
                    textName.Trim().Equals(this.mediaSubtitles))
                {
                    // Each matching label must have a first child carrying a Text for the value.
                    // Dictionary.Add throws if two labels share the same trimmed name.
                    Text context = t.transform.GetChild(0).GetComponent<Text>();
                    this.displays.Add(textName.Trim(), context);
                }
            }
        }

        private void SetContext(string name, string context)
        {
            Text text;

            // Unknown keys are logged and ignored. Before Start has filled the map, this applies
            // to every key.
            if (displays.TryGetValue(name, out text))
            {
                text.text = context;
            }
            else
            {
                LogManager.Error("Input " + name + " is unvalid");
            }
        }

        public void RefrashMediaInfo(MediaInfo info)
        {
            SetContext(this.mediaName, info.name);
            SetContext(this.mediaResolution, info.resolution);
            SetContext(this.mediaFormat, info.videoFormat);

            string contexts;
            // Names are joined with ", ", so ["English", "French"] gives "English, French". A null
            // list shows as an empty field.
            if (info.tracks != null)
            {
                contexts = string.Join(", ", info.tracks.ToArray());
            }
            else {
                contexts = string.Empty;
            }
            SetContext(this.mediaTracks, contexts);

            if (info.subts != null)
            {
                contexts = string.Join(", ", info.subts.ToArray());
            }
            else {
                contexts = string.Empty;
            }
            SetContext(this.mediaSubtitles, contexts);

            // The N format adds group separators and, by default, two decimals in the current
            // culture, so 30 shows as "30.00".
            contexts = string.Format("{0:N}", info.frameRate);
            SetContext(this.mediaFrameRate, contexts);           
        }
    }
}
