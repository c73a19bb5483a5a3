/*
 * Adds play history lookups to the generic handler: find a record by file name, update it, list
 * records sorted by play time and check that the table exists.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite4Unity3d;

namespace VrPlayer.DatabaseHelper
{
    public class PlayHistory:DataBaseHandler
    {

        public PlayHistory(string DatabaseName):base(DatabaseName)
        {
            
        }
        public PlayHistory()
        {

        }
        public PlayHistoryRecord GetByName(string file) 
        {
            return m_Connection.Table<PlayHistoryRecord>().Where(x => x.FileName == file).FirstOrDefault() ;
        }

        public int UpdateRecord(PlayHistoryRecord obj)
        {
            return m_Connection.Update(obj);
        }

        public List<PlayHistoryRecord> GetAllRecordsDesc<T>() 
        {
            // The type argument is ignored; rows always come from the play history table, sorted
            // descending by the PlayTime text.
            return GetAllRecordsDesc<PlayHistoryRecord>("PlayTime");
        }

        public bool Exist()
        {
            return Exist<PlayHistoryRecord>();
        }


    }
}
