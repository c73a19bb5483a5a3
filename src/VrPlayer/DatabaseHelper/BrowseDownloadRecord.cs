/*
 * Defines the SQLite row for a browser download, with a unique local StorePath beside the web
 * Address. Its Invalid flag is changed through
 * DatabaseHelper.BrowseDownload_UpdateRecordVaildAddressField.
 */
using SQLite4Unity3d;

namespace VrPlayer.DatabaseHelper
{
    public class BrowseDownloadRecord
    {
        public BrowseDownloadRecord()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        //the file path
        [Unique]
        public string StorePath { get; set; }

        //the address in web
        public string Address { get; set; }

        //将要下载或者下载的时间
        public string DateAndTime { get; set; }

        public float Percent { get; set; }

        public bool Invalid { get; set; }

        public override string ToString()
        {
            return string.Format("[BrowseHistoryRecord: Id={0}, Address={1}, DateAndTime={2}]", Id, Address, DateAndTime);
        }
    }
}
