/*
 * Defines the SQLite row for one visited page. Unlike BookmarkRecord, Address is not unique, so
 * repeated visits can each keep a row, while ThumbnailPath must still be unique.
 */
using SQLite4Unity3d;

namespace VrPlayer.DatabaseHelper
{
    public class BrowseHistoryRecord
    {
        public BrowseHistoryRecord()
        {

        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        
        public string Address { get; set; }

        //头部
        public string Headline { get; set; }

        //网页缩略图地址
        [Unique]
        public string ThumbnailPath { get; set; }

        //保存当前日新闻及时间
        public string DateAndTime { get; set; }

        public override string ToString()
        {
            return string.Format("[BrowseHistoryRecord: Id={0}, Address={1}, DateAndTime={2}]", Id, Address, DateAndTime);
        }
    }

}
