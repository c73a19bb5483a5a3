// Stand-in for the MELLEREX5 vendor library: FormatConverter (a video format converter; plain: no converter exists here).
namespace MELLEREX5.Common
{
    public class FormatConverter
    {
        public enum VideoType
        {
            MP4
        }

        /// <summary>
        /// No conversion engine is present: nothing is written and the answer is false.
        /// </summary>
        public bool Convert(string sourcePath, string destPath, string destName, VideoType type, bool encrypt, bool isDeleteTemp)
        {
            return false;
        }
    }
}
