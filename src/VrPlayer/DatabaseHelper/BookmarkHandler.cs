/*
 * Stores web bookmarks in SQLite: BookmarkRecord defines the table's columns and unique
 * constraints, and BookmarkHandler adds bookmark queries on the connection it inherits from
 * DataBaseHandler. DatabaseHelper creates a handler, runs one query and closes it for each
 * bookmark call.
 */
using SQLite4Unity3d;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VrPlayer.Library;

namespace VrPlayer.DatabaseHelper
{
    public class BookmarkHandler : DataBaseHandler 
    {
        public BookmarkHandler()
            : base()
        {
        }

        public BookmarkHandler(string databaseName)
            : base(databaseName)
        {

        }

        /// <summary>
        /// Looks up one bookmark by exact address. FirstOrDefault yields null when no row matches,
        /// and because Address is a unique column at most one row can match.
        /// </summary>
        public BookmarkRecord GetByAddr(string addr)
        {
            return m_Connection.Table<BookmarkRecord>().Where(x => x.Address == addr).FirstOrDefault();
        }

        public List<BookmarkRecord> GetAllRecordsDescByTime()
        {
            // Passes the DateAndTime column name as the sort key.
            return GetAllRecordsDesc<BookmarkRecord>("DateAndTime");
        }

        public bool Exist()
        {
            return Exist<BookmarkRecord>();
        }
    }

    public class BookmarkRecord
    {

        public BookmarkRecord()
        {

        }

        [PrimaryKey, AutoIncrement]
        public int Id { get;  set; }

        //网页地址
        [Unique]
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
            return string.Format("[Bookmark: Id={0}, Address={1}, DateAndTime={2}]", Id, Address, DateAndTime);
        }

    }

}
