/*
 * Gives access to the browser's download records (BrowseDownloadRecord rows, one per stored file) through the
 * connection inherited from DataBaseHandler. A record is unfinished while its Percent is below 1.
 */
using System.Collections.Generic;
using System.Linq;

namespace VrPlayer.DatabaseHelper
{
    public class BrowseDownloadHandler : DataBaseHandler
    {
        public BrowseDownloadHandler()
        {
        }

        public BrowseDownloadRecord GetByPath(string storePath)
        {
            return m_Connection.Table<BrowseDownloadRecord>().Where(x => x.StorePath == storePath).FirstOrDefault();
        }

        public List<BrowseDownloadRecord> GetUnfinishedRecord()
        {
            return m_Connection.Table<BrowseDownloadRecord>().Where(x => x.Percent < 1).ToList();
        }

        public List<BrowseDownloadRecord> GetAllRecordsDescByTime()
        {
            return GetAllRecordsDesc<BrowseDownloadRecord>("DateAndTime");
        }
    }
}
