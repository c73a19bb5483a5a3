/*
 * Adds local video lookups to the generic handler. The one-argument constructor copies a packaged
 * database if the file is missing.
 */
using System.Linq;
using SQLite4Unity3d;

namespace VrPlayer.DatabaseHelper
{
    public class LocalVideoHandler : DataBaseHandler
    {

        public LocalVideoHandler(string DatabaseName):base(DatabaseName)
        {
            
        }
        public LocalVideoHandler()
        {

        }


        public LocalVideoRecord GetByName(string file) 
        {
            // Returns null when no record has that name; FileName is unique, so at most one row
            // matches.
            return m_Connection.Table<LocalVideoRecord>().Where(x => x.FileName == file).FirstOrDefault() ;
        }

        public int UpdateRecord(LocalVideoRecord obj)
        {
            return m_Connection.Update(obj);
        }


        public bool Exist()
        {
            return Exist<LocalVideoRecord>();
        }

    }
}
