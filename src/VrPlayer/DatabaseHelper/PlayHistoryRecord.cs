/*
 * Maps one row of the play history table: an auto-increment Id, a unique FileName and the playback
 * state stored for that file, such as stop position, subtitle and track indexes and screen values.
 * PlayTime and StopPostion are strings, so sorting on them compares text, not numbers.
 */
using SQLite4Unity3d;

namespace VrPlayer.DatabaseHelper
{
    public class PlayHistoryRecord
    {       
        public PlayHistoryRecord() {  }

        // Auto increment and unique
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [Unique]
        public string FileName { get; set; }
        public string PlayTime { get;  set; }
        public string StopPostion { get; set; }
        public int SubtIndex { get; set; }
        public string SubtCode { get; set; }
        public int TrackIndex { get; set; }
        public uint PlayScreen { get; set; }
        public uint ProgramType { get; set; }
        public uint Downloading { get; set; }
        public override string ToString()
        {
            return string.Format("[Person: Id={0}, FileName={1},  PlayTime={2}, StopPostion={3}]", Id, FileName, PlayTime,  StopPostion);
        }
    }
}
