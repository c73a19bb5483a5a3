/*
 * Gives access to the stored user viewing settings. UserSetting counts and checks
 * UserSettingRecord rows through the m_Connection it inherits from DataBaseHandler. SQLite4Unity3d
 * maps each public property of UserSettingRecord to a column of that record's table.
 */
using SQLite4Unity3d;
using UnityEngine;

namespace VrPlayer.DatabaseHelper
{
    public class UserSetting : DataBaseHandler
    {
        public UserSetting()
        {
        }

        /// <summary>
        /// The database name goes straight to the DataBaseHandler constructor, which owns the
        /// connection used below.
        /// </summary>
        public UserSetting(string DatabaseName) : base(DatabaseName)
        {
        }

        public int GetRecordLength()
        {
            // Runs a count over the table mapped from UserSettingRecord, so an empty table gives 0
            // rather than an error.
            return m_Connection.Table<UserSettingRecord>().Count();
        }

        public bool Exist()
        {
            return Exist<UserSettingRecord>();
        }
    }

    public class UserSettingRecord
    {
        /// <summary>
        /// SQLite4Unity3d builds rows through this parameterless constructor when it reads records
        /// back from the table.
        /// </summary>
        public UserSettingRecord()
        {
        }

        /// <summary>
        /// SQLite assigns Id on insert and uses it as the row's unique key, so callers do not pick
        /// it.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id
        {
            get;
            set;
        }

        public int Language
        {
            get;
            set;
        }

        public byte Brightness
        {
            get;
            set;
        }

        public byte Sample
        {
            get;
            set;
        }

        public byte Tinge
        {
            get;
            set;
        }

        public byte Contrast
        {
            get;
            set;
        }

        public bool Exchange
        {
            get;
            set;
        }

        public int Ratio
        {
            get;
            set;
        }

        public string Background
        {
            get;
            set;
        }

        public string DefaultPath
        {
            get;
            set;
        }

        public string ScreenPosInfo
        {
            get;
            set;
        }

        public string ScreenType
        {
            get;
            set;
        }

        public byte Volume
        {
            get;
            set;
        }

        public string ScreenSizeInfo
        {
            get;
            set;
        }

        public string DownloadPath
        {
            get;
            set;
        }

        public int UserAgent
        {
            get;
            set;
        }

        public int KeyboardType
        {
            get;
            set;
        }

        public int ShowMirror
        {
            get;
            set;
        }

        public override string ToString()
        {
            // The text carries only the Id and the first few settings, for logging; paths, screen
            // info, volume and the later integer options are not included.
            return string.Format("[Person: Id={0}, language={1},  brightness={2}, constrast={3}, sample={4}, tinge={5}, exchange={6}, ratio={7} background={8}]", Id, Language, Brightness, Contrast, Sample, Tinge, Exchange, Ratio, Background);
        }
    }
}
