/*
 * Maps one row of the local video table, keyed by an auto-increment Id. FileName is unique, so the
 * database rejects a second insert with the same name.
 */
using SQLite4Unity3d;
using System;

namespace VrPlayer.DatabaseHelper
{
    public class LocalVideoRecord
    {       
        public LocalVideoRecord() {  }

        // Auto increment and unique
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [Unique]
        public string FileName { get;  set; }
        public string ThumbName { get; set; }
        public string LastWriteTime { get; set; }
        public Int64 FileSize { get; set; }
        public override string ToString()
        {
            return string.Format("Person: Id={0}, FileName={1}, FileSize ={2}", Id, FileName, FileSize);
        }
    }
}
