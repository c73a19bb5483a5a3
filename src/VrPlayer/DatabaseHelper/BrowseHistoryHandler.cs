/*
 * Queries the browse history table through the connection inherited from DataBaseHandler. It adds
 * a lookup by address and a fetch of the earliest or latest row by time.
 */
using SQLite4Unity3d;
using System.Collections.Generic;
using System.Linq;
using VrPlayer.Library;

namespace VrPlayer.DatabaseHelper
{
    public class BrowseHistoryHandler : DataBaseHandler 
    {

        public BrowseHistoryHandler()
            : base()
        {
        }

        public BrowseHistoryHandler(string database)
            : base(database)
        {

        }

        public BrowseHistoryRecord GetByAddr(string addr)
        {
            return m_Connection.Table<BrowseHistoryRecord>().Where(x => x.Address == addr).FirstOrDefault();
        }

        public bool Exist()
        {
            return Exist<BrowseHistoryRecord>();
        }

        public List<BrowseHistoryRecord> GetAllRecordsDescByTime()
        {
            return GetAllRecordsDesc<BrowseHistoryRecord>("DateAndTime");
        }

        public BrowseHistoryRecord GetFirstRecordByTime(bool up = true)
        {
            // Builds raw SQL because the sort direction is chosen at run time. The table name is
            // taken from the ORM mapping so it matches the table created for BrowseHistoryRecord.
            TableMapping mapping = m_Connection.GetMapping(typeof(BrowseHistoryRecord));
            string u = "asc";
            if (!up)
                u = "desc";
            // With up=true the query is "order by DateAndTime asc limit 1" and returns the row
            // with the smallest DateAndTime string; up=false returns the largest. The column is
            // text, so this follows string order.
            string sql = string.Format("select* from {0} order by DateAndTime {1} limit 1 ", mapping.TableName, u);
            return m_Connection.Query<BrowseHistoryRecord>(sql).FirstOrDefault();
        }
    }
}
