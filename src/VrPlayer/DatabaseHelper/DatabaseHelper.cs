/*
 * Gives the rest of the player one static entry point for its SQLite data: play history, per-file
 * program settings, the single user settings row, bookmarks, browse history, browser downloads and
 * local videos. Each method that touches a table creates the handler for it, performs its lookup,
 * insert, update or delete, and closes the handler before returning normally, so no connection is
 * held between calls. Several methods fetch a row with one handler and write it back with another.
 * The update-by-field methods do nothing when the file name has no record.
 */
using Newtonsoft.Json;
using SQLite4Unity3d;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VrPlayer.Environment;
using VrPlayer.Library;
using VrPlayer.PlayController;

namespace VrPlayer.DatabaseHelper
{
    public static class DatabaseHelper
    {
        public static bool Exist (string file)
        {
            string path= string.Format ("{0}/{1}", EnvironmentVariable.persistentDataPath, file);
            return Library.Library.IsFile (path);
        }

        public static void DeleteDatabase (string fileName)
        {
           // Uses the same path layout as Exist; no handler is opened or closed here.
           string file= string.Format ("{0}/{1}", EnvironmentVariable.persistentDataPath, fileName);
            Library.Library.DeleteFile (file);
        }

        /// <summary>
        /// Stores a new subtitle index on the file's history row; if fileName has no row, nothing
        /// is written. The other PlayHistory_UpdateRecordBy methods below use the same pattern:
        /// fetch by name, change fields, UpdateRecord, Close.
        /// </summary>
        public static void PlayHistory_UpdateRecordBySubtitle (string fileName, int subt)
        {
           PlayHistory handler = new PlayHistory ();
           PlayHistoryRecord record = handler.GetByName (fileName);
            if(record != null)
            {
                record.SubtIndex = subt;
                handler.UpdateRecord (record);
            }
            handler.Close ();
        }

        /// <summary>
        /// Returns the single user settings row, looked up by Id 1. It returns null with an error
        /// log when the database file is missing or that row is absent.
        /// </summary>
        public static UserSettingRecord GetUserSetRecord ()
        {
            if (!Exist ("PlayerSqlite.db"))
            {
                LogManager.Error ("Database isn't exist name PlayerSqlite.db");
                return null;
            }
            UserSetting handler = new UserSetting ();
            UserSettingRecord record = handler.GetRecord<UserSettingRecord>(1);
            if (record == null)
            {
                LogManager.Error ("GetUserSetRecord couldn't get the record");
            }
            handler.Close ();
            return record;
        }

        /// <summary>
        /// Returns null when no history row has this name.
        /// </summary>
        public static PlayHistoryRecord PlayHistory_GetRecordByName (string name)
        {
            PlayHistory handler = new PlayHistory ();
            PlayHistoryRecord record = handler.GetByName (name);
            handler.Close ();
            return record;
        }

        public static void PlayHistory_DeleteRecord (string fileName)
        {
            // The lookup opens and closes its own handler before the second handler deletes by Id;
            // an unknown fileName deletes nothing.
            PlayHistoryRecord record = PlayHistory_GetRecordByName(fileName);
            PlayHistory handler=new PlayHistory ();
            if (record != null)
            {
                handler.DeleteRecord<PlayHistoryRecord> (record.Id);
            }
            handler.Close ();
        }

        public static void PlayHistory_UpdateRecordBySubtCode(string fileName, string code)
        {
            PlayHistory handler = new PlayHistory();
            PlayHistoryRecord record = handler.GetByName(fileName);
            if (record != null)
            {
                record.SubtCode = code;
                handler.UpdateRecord(record);
            }
            handler.Close();
        }

        public static void PlayHistory_UpdateRecordByTrack (string fileName, int track)
        {
            PlayHistory handler = new PlayHistory();
            PlayHistoryRecord record = handler.GetByName(fileName);
            if (record != null)
            {
                record.TrackIndex = track;
                handler.UpdateRecord(record);
            }
            handler.Close();
        }

        /// <summary>
        /// Copies the playback fields from value onto the stored row for fileName. The stored Id
        /// and FileName are kept, so value does not need a valid Id or name.
        /// </summary>
        public static void PlayHistory_UpdateRecordByParams(string fileName, PlayHistoryRecord value)
        {
            PlayHistory handler = new PlayHistory();
            PlayHistoryRecord record = handler.GetByName(fileName);
            if (record != null)
            {
                record.TrackIndex = value.TrackIndex;
                record.SubtIndex = value.SubtIndex;
                record.PlayScreen = value.PlayScreen;
                record.StopPostion = value.StopPostion;
                record.ProgramType = value.ProgramType;
                record.PlayScreen = value.PlayScreen;
                record.PlayTime = value.PlayTime;
                record.Downloading = value.Downloading;
                record.SubtCode = value.SubtCode;
                handler.UpdateRecord(record);
            }
            handler.Close();
        }

        public static void PlayHistory_UpdateRecordByScreen(string fileName, ScreenMode screenMode)
        {
            PlayHistory handler = new PlayHistory();
            PlayHistoryRecord record = handler.GetByName(fileName);
            if (record != null)
            {
                // The enum's underlying numeric value is stored as uint.
                record.PlayScreen = (uint)screenMode;
                handler.UpdateRecord(record);
            }
            handler.Close();
        }

        public static void PlayHistory_UpdateRecordByDownloading(string fileName, bool downloading)
        {
            PlayHistory handler = new PlayHistory();
            PlayHistoryRecord record = handler.GetByName(fileName);
            if (record != null)
            {
                // true is stored as 1 and false as 0.
                record.Downloading = (uint)(downloading ? 1 : 0);
                handler.UpdateRecord(record);
            }
            handler.Close();
        }

        public static void PlayHistory_UpdateRecordByVideo(string fileName, Video3DMode video3DMode)
        {
            PlayHistory handler = new PlayHistory();
            PlayHistoryRecord record = handler.GetByName(fileName);
            if (record != null)
            {
                // ProgramType holds the Video3DMode value cast to uint.
                record.ProgramType = (uint)(video3DMode);
                handler.UpdateRecord(record);
            }
            handler.Close();
        }

        public static void PlayHistory_UpdateRecordByStopTime(string fileName, string stoptime)
        {
            PlayHistory handler = new PlayHistory();
            PlayHistoryRecord record = handler.GetByName(fileName);
            if (record != null)
            {
                // StopPostion is text; rows created by PlayHistory_GetOrCreateRecordByFileName
                // start it at "00:00:00".
                record.StopPostion = stoptime;
                handler.UpdateRecord(record);
            }
            handler.Close();
        }

        public static void PlayHistory_UpdateRecord(PlayHistoryRecord info)
        {
            PlayHistory handler = new PlayHistory();
            // Unlike the by-name updates, this does no lookup; info is handed to the handler as
            // given.
            handler.UpdateRecord(info);
            handler.Close();
        }
        /// <summary>
        /// PlayTime holds text; rows created here get it from Library.System_GetCurrentTime.
        /// </summary>
        public static void PlayHistory_UpdateRecordByStartTime(string fileName, string startime)
        {
            PlayHistory handler = new PlayHistory();
            PlayHistoryRecord record = handler.GetByName(fileName);
            if (record != null)
            {
                record.PlayTime = startime;
                handler.UpdateRecord(record);
            }
            handler.Close();
        }

        /// <summary>
        /// Sets subtitle, track, screen and 3D mode with one fetch and one write, instead of four
        /// separate calls to the single-field methods.
        /// </summary>
        public static void PlayHistory_UpdateRecordByParams(string fileName, int subt, int track,ScreenMode screenMode,Video3DMode video3DMode)
        {
            PlayHistory handler = new PlayHistory();
            PlayHistoryRecord record = handler.GetByName(fileName);
            if (record != null)
            {
                record.SubtIndex = subt;
                record.TrackIndex = track;
                record.PlayScreen = (uint)screenMode;
                record.ProgramType = (uint)video3DMode;
                handler.UpdateRecord(record);
            }
            handler.Close();
        }

        /// <summary>
        /// Always get record from db ok .if insert operation enter set insert=true
        /// </summary>
        public static PlayHistoryRecord PlayHistory_GetOrCreateRecordByFileName(string file,ref bool insert)
        {
            // A missing row is created with the current time as PlayTime and "00:00:00" as
            // StopPostion, inserted, and reported through insert = true. This lets the caller tell
            // a new row from an existing one.
            PlayHistory handler = new PlayHistory();
            PlayHistoryRecord record = handler.GetByName(file);
            if(record == null)
            {
                record = new PlayHistoryRecord ();
                record.FileName = file;
                record.PlayTime = Library.Library.System_GetCurrentTime();
                record.StopPostion = "00:00:00";
                handler.InsertRecord (record);
                insert = true;
            }
            else
            {
                insert = false;
                // A row whose FileName differs from the requested name is only logged; it is still
                // returned and insert stays false.
                if(file!= record.FileName)
                {
                    LogManager.Error ("Get record error file = " + file + " FileName = " + record.FileName);
                }
            }

            handler.Close();
            return record;
        }

        #region ProSetting_UserSetting

        //插入数据

        public static void ProgSetting_InsertRecordByUserSetting(List<string> files)
        {
            // The user settings are read once, before the loop, and serve as defaults for every
            // new row. If they are missing, rows are still inserted, but
            // ProgSetting_InitializeByUserSetting leaves their picture fields at default values.
            UserSettingRecord record = UserSetting_GetFirstRecord();
            ProgramSetting handler = new ProgramSetting();
            ProgramSettingRecord dstRecord;
            foreach (var file in files)
            {
                dstRecord = handler.GetByName(file);
                // Files that already have a row are skipped, so existing per-file settings are not
                // overwritten here.
                if(dstRecord==null)
                {
                    dstRecord = new ProgramSettingRecord ();
                    dstRecord.FileName = file;
                    // Modified starts false on every row created here, as it does in
                    // ProgSetting_GetOrCreatRecordByFileName.
                    dstRecord.Modified = false;
                    ProgSetting_InitializeByUserSetting (record, ref dstRecord);
                    handler.InsertRecord (dstRecord);
                }
            }
            handler.Close ();
        }
        public static void ProgSetting_DeleteRecord(string fileName)
        {
            // Uses the same two-handler lookup-then-delete pattern as PlayHistory_DeleteRecord. A
            // null or empty fileName deletes nothing, because ProgSetting_GetRecordByFileName
            // returns null for it.
            ProgramSettingRecord record = ProgSetting_GetRecordByFileName(fileName);
            ProgramSetting handler = new ProgramSetting();
            if (record != null)
            {
                handler.DeleteRecord<ProgramSettingRecord>(record.Id);
            }
            handler.Close();
        }

        /// <summary>
        /// Copies six picture fields (Brightness, Contrast, Exchange, Ratio, Sample, Tinge) from
        /// the user defaults onto dstProg. Nothing is copied if either argument is null, and
        /// FileName, Id and Modified are not touched.
        /// </summary>
        public static void ProgSetting_InitializeByUserSetting(UserSettingRecord srcUser, ref ProgramSettingRecord dstProg)
        {
            if (srcUser != null && dstProg != null)
            {
                dstProg.Brightness = srcUser.Brightness;
                dstProg.Contrast = srcUser.Contrast;
                dstProg.Exchange = srcUser.Exchange;
                dstProg.Ratio = srcUser.Ratio;
                dstProg.Sample = srcUser.Sample;
                dstProg.Tinge = srcUser.Tinge;
            }

        }

        /// <summary>
        /// Returns the file's settings row, creating it from the user defaults on first use. When
        /// neither the row nor the user settings exist, nothing is inserted and null is returned.
        /// </summary>
        public static ProgramSettingRecord ProgSetting_GetOrCreatRecordByFileName(string file)
        {
            ProgramSetting handler = new ProgramSetting();
            ProgramSettingRecord record = handler.GetByName(file);
            if(record==null)
            {
                UserSettingRecord userRecord = UserSetting_GetFirstRecord();
                if (userRecord != null)
                {
                    record = new ProgramSettingRecord()
                    {
                        FileName = file,
                        Brightness = userRecord.Brightness,
                        Tinge = userRecord.Tinge,
                        Contrast = userRecord.Contrast,
                        Sample = userRecord.Sample,
                        Exchange = userRecord.Exchange,
                        Ratio = userRecord.Ratio,
                        Modified = false
                    };
                    handler.InsertRecord(record);
                }
            }
            handler.Close();
            return record;
        }

        public static ProgramSettingRecord ProgSetting_GetRecordByFileName(string file)
        {

            // A null or empty name returns null without opening a handler.
            if (string.IsNullOrEmpty(file))
            {
                return null;
            }
             
            ProgramSetting handler = new ProgramSetting();
            ProgramSettingRecord record = handler.GetByName(file);
            handler.Close();
            return record;
        }

        public static void ProgSetting_UpdateRecord(ProgramSettingRecord record)
        {
            ProgramSetting handler = new ProgramSetting();
            handler.UpdateRecord(record);
            handler.Close();
        }
        #endregion
        #region UserSetting

        /// <summary>
        /// Uses the same lookup as GetUserSetRecord: the single settings row is fetched by Id 1,
        /// and null is returned with an error log if the database file or the row is missing.
        /// </summary>
        public static UserSettingRecord UserSetting_GetFirstRecord()
        {
            if (!Exist ("PlayerSqlite.db"))
            {
                LogManager.Error ("Database isn't exist name PlayerSqlite.db");
                return null;
            }

            UserSetting handler = new UserSetting();
           UserSettingRecord record = handler.GetRecord<UserSettingRecord>(1);
            if (record== null)
            {               
                LogManager.Error("UserSetting_GetFirstRecord couldn't get the record");
            }
            handler.Close();
            return record;
        }

        public static void UserSetting_UpdateRecord(UserSettingRecord record)
        {
            //为了让基类的记录设置的Id无效，设置为单一记录。
            UserSetting handler = new UserSetting();
            UserSettingRecord db = UserSetting_GetFirstRecord();
            // The caller's Id is replaced with the stored row's Id so the update targets the
            // single settings row; for example, a record built with Id 0 is written over the
            // stored row. The settings row must exist, because db.Id is read without a check.
            record.Id = db.Id;            
            handler.UpdateRecord(record);
            handler.Close();
        }

        /// <summary>
        /// Works the reverse way from ProgSetting_InitializeByUserSetting, copying the same six
        /// fields from a file's settings into the user defaults. It has no null checks, so both
        /// arguments must be non-null.
        /// </summary>
        public static void UserSetting_InitializeByProgSetting(ProgramSettingRecord srcProg, ref UserSettingRecord dstUser)
        {
            dstUser.Brightness = srcProg.Brightness;
            dstUser.Contrast = srcProg.Contrast;
            dstUser.Exchange = srcProg.Exchange;
            dstUser.Ratio = srcProg.Ratio;
            dstUser.Sample = srcProg.Sample;
            dstUser.Tinge = srcProg.Tinge;          
        }


        #endregion

        #region Bookmark

        public static List<BookmarkRecord> Bookmark_GetAllRecords()
        {
            BookmarkHandler handler = new BookmarkHandler();
            List<BookmarkRecord> records = handler.GetAllRecords<BookmarkRecord>();
            handler.Close();
            return records;
        }

        /// <summary>
        /// Rows are ordered by the DateAndTime text column, so the order is chronological only if
        /// the stored strings sort that way.
        /// </summary>
        public static List<BookmarkRecord> Bookmark_GetAllRecordsDescByTime()
        {
            BookmarkHandler handler = new BookmarkHandler();
            List<BookmarkRecord> records = handler.GetAllRecordsDescByTime();
            handler.Close();
            return records;
        }

        public static void Bookmark_DeleteRecord(BookmarkRecord bookmark)
        {
            BookmarkHandler handler = new BookmarkHandler();
            // Deletes by the bookmark's Id only, so the object must carry a stored Id, such as one
            // returned by the Get methods; its other fields are not used.
            handler.DeleteRecord<BookmarkRecord>(bookmark.Id);
            handler.Close();
        }

        /// <summary>
        /// Address and ThumbnailPath are unique columns, so SQLite rejects a bookmark that repeats
        /// either value.
        /// </summary>
        public static void Bookmark_InsertRecord(BookmarkRecord bookmark)
        {
            BookmarkHandler handler = new BookmarkHandler();
            handler.InsertRecord(bookmark);
            handler.Close();
        }

        public static void Bookmark_UpdateRecord(BookmarkRecord bookmark)
        {
            BookmarkHandler handler = new BookmarkHandler();
            handler.UpdateRecord(bookmark);
            handler.Close();
        }

        public static void Bookmark_DeleteByAddress(string address)
        {
            BookmarkHandler handler = new BookmarkHandler();
            // Expects an address that has a bookmark, since GetByAddr yields null for an unknown
            // address and record.Id is then read without a check.
            BookmarkRecord record = handler.GetByAddr(address);
            handler.DeleteRecord<BookmarkRecord>(record.Id);
            handler.Close();
        }


        /// <summary>
        /// Returns null when the address has no bookmark.
        /// </summary>
        public static BookmarkRecord Bookmark_GetRecordByAddress(string address)
        {
            BookmarkHandler handler = new BookmarkHandler();
            BookmarkRecord record = handler.GetByAddr(address);
            handler.Close();
            return record;
        }

        #endregion

        # region BrowseHistory

        public static List<BrowseHistoryRecord> BrowseHistory_GetAllRecords()
        {
            BrowseHistoryHandler handler = new BrowseHistoryHandler();
            List<BrowseHistoryRecord> records = handler.GetAllRecords<BrowseHistoryRecord>();
            handler.Close();
            return records;
        }

        public static List<BrowseHistoryRecord> BrowseHistory_GetAllRecordsDescByTime()
        {
            BrowseHistoryHandler handler = new BrowseHistoryHandler();
            List<BrowseHistoryRecord> records = handler.GetAllRecordsDescByTime();
            handler.Close();
            return records;
        }

        /// <summary>
        /// Address is not unique for history rows, so revisiting a page can add another row, but a
        /// repeated ThumbnailPath is rejected by the unique index.
        /// </summary>
        public static void BrowseHistory_InsertRecord(BrowseHistoryRecord history)
        {
            BrowseHistoryHandler handler = new BrowseHistoryHandler();
            handler.InsertRecord(history);
            handler.Close();
        }

        public static void BrowseHistory_UpdateRecord(BrowseHistoryRecord record)
        {
            BrowseHistoryHandler handler = new BrowseHistoryHandler();
            handler.UpdateRecord(record);
            handler.Close();
        }

        public static void BrowseHistory_DeleteRecord(BrowseHistoryRecord record)
        {
            BrowseHistoryHandler handler = new BrowseHistoryHandler();
            handler.DeleteRecord<BrowseHistoryRecord>(record.Id);
            handler.Close();
        }

        public static void BrowseHistory_DeleteAllRecords()
        {
            BrowseHistoryHandler handler = new BrowseHistoryHandler();
            handler.DeleteAllRecords<BrowseHistoryRecord>();
            handler.Close();
        }

        public static int BrowseHistory_GetRecordSize()
        {
            BrowseHistoryHandler handler = new BrowseHistoryHandler();
            int value = handler.GetRecordLength<BrowseHistoryRecord>();
            handler.Close();
            return value;
        }

        public static BrowseHistoryRecord BrowseHistory_GetFirstRecordById()
        {
            BrowseHistoryHandler handler = new BrowseHistoryHandler();
            BrowseHistoryRecord record = handler.GetFirstRecordById<BrowseHistoryRecord>();
            handler.Close();
            return record;
        }

        /// <summary>
        /// GetFirstRecordById goes by primary key, while this sorts the DateAndTime strings. The
        /// default up=true returns the earliest row and false returns the latest.
        /// </summary>
        public static BrowseHistoryRecord BrowseHistory_GetFirstRecordByTime(bool up=true)
        {
            BrowseHistoryHandler handler = new BrowseHistoryHandler();
            BrowseHistoryRecord record = handler.GetFirstRecordByTime(up);
            handler.Close();
            return record;
        }

        #endregion

        #region BrowseDownload

        public static BrowseDownloadRecord BrowseDownload_GetRecordByPath(string path)
        {
            BrowseDownloadHandler handler = new BrowseDownloadHandler();
            // Returns whatever GetByPath finds, which may be null;
            // DBTableCreate.DeleteInvalidRecord null-checks it before deleting.
            BrowseDownloadRecord record = handler.GetByPath(path);
            handler.Close();
            return record;
        }

        /// <summary>
        /// The int returned by this and the next two methods is passed straight through from the
        /// handler call.
        /// </summary>
        public static int BrowseDownload_InsertRecord(BrowseDownloadRecord record)
        {
            int ret = 0;
            BrowseDownloadHandler handler = new BrowseDownloadHandler();
            ret = handler.InsertRecord(record);
            handler.Close();
            return ret;
        }

        public static int BrowseDownload_DeleteRecord(BrowseDownloadRecord record)
        {
            int ret = 0;
            BrowseDownloadHandler handler = new BrowseDownloadHandler();
            // Deletes by record.Id only, so the record must come from the database.
            ret = handler.DeleteRecord<BrowseDownloadRecord>(record.Id);
            handler.Close();
            return ret;
        }

        public static int BrowseDownload_UpdateRecord(BrowseDownloadRecord record)
        {
            int ret = 0;
            BrowseDownloadHandler handler = new BrowseDownloadHandler();
            ret = handler.UpdateRecord(record);
            handler.Close();
            return ret;
        }

        /// <summary>
        /// Sets the Invalid flag on the download stored at storePath. A null or empty path, or a
        /// path with no record, is ignored. The read and the write each open and close their own
        /// handler through the methods above.
        /// </summary>
        public static void BrowseDownload_UpdateRecordVaildAddressField(string storePath, bool invaild)
        {
            BrowseDownloadRecord record = null;
            if (!string.IsNullOrEmpty(storePath))
            {
                record = DatabaseHelper.BrowseDownload_GetRecordByPath(storePath);
                if (record != null)
                {
                    record.Invalid = invaild;
                    DatabaseHelper.BrowseDownload_UpdateRecord(record);
                }
            }
        }

        public static void BrowseDownload_DeleteAllRecords()
        {
            BrowseDownloadHandler handler = new BrowseDownloadHandler();
            handler.DeleteAllRecords<BrowseDownloadRecord>();
            handler.Close();
        }

        public static List<BrowseDownloadRecord> BrowseDownload_GetUnfinishedRecord()
        {
            BrowseDownloadHandler handler = new BrowseDownloadHandler();
            List<BrowseDownloadRecord> records = handler.GetUnfinishedRecord();
            handler.Close();
            return records;
        }

        public static List<BrowseDownloadRecord> BrowseDownload_GetAllRecordsDescByTime()
        {
            BrowseDownloadHandler handler = new BrowseDownloadHandler();
            List<BrowseDownloadRecord> records = handler.GetAllRecordsDescByTime();
            handler.Close();
            return records;
        }
        #endregion

        #region LocalVideo
        public static LocalVideoRecord LocalVideo_GetRecordByName(string name)
        {
            LocalVideoHandler handler = new LocalVideoHandler();
            LocalVideoRecord record = handler.GetByName(name);
            handler.Close();
            return record;
        }

        public static void LocalVideo_DeleteRecord(string fileName)
        {
            // Looks the row up on its own connection, then deletes by Id. The name must have a
            // row, because record.Id is read without a null check;
            // DBTableCreate.DeleteInvalidRecord passes only names taken from this table.
            LocalVideoRecord record = LocalVideo_GetRecordByName(fileName);
            LocalVideoHandler handler = new LocalVideoHandler();
            handler.DeleteRecord<LocalVideoRecord>(record.Id);
            handler.Close();
        }

        public static void LocalVideo_InsertRecord(LocalVideoRecord record)
        {
            LocalVideoHandler handler = new LocalVideoHandler();
            // Inserts without looking for an existing row; LocalVideo_InsertRecordOrUpdate does
            // that lookup first.
            handler.InsertRecord(record);
            handler.Close();
        }

        public static void LocalVideo_InsertRecordOrUpdate(LocalVideoRecord record)
        {
            LocalVideoHandler handler = new LocalVideoHandler();
            // Matches on FileName. For an existing row only FileSize and LastWriteTime are
            // refreshed and every other field of record is ignored; a new name inserts record
            // whole.
            LocalVideoRecord srcRecord = handler.GetByName(record.FileName);
            if (srcRecord != null)
            {
                srcRecord.FileSize = record.FileSize;
                srcRecord.LastWriteTime = record.LastWriteTime;
                handler.UpdateRecord(srcRecord);
            }
            else
            {
                handler.InsertRecord(record);
            }
            handler.Close();
        }

        public static LocalVideoRecord LocalVideo_GetRecordByFileName(string filename)
        {
            LocalVideoHandler handler = new LocalVideoHandler();
            // Performs the same lookup as LocalVideo_GetRecordByName.
            LocalVideoRecord record = handler.GetByName(filename);
            handler.Close();
            return record;
        }

        /// <summary>
        /// DBTableCreate.DeleteInvalidRecord walks this list to find files that are no longer on
        /// disk.
        /// </summary>
        public static List<LocalVideoRecord> LocalVideo_GetAllRecords()
        {
            LocalVideoHandler handler = new LocalVideoHandler();
            List<LocalVideoRecord> records = handler.GetAllRecords<LocalVideoRecord>();
            handler.Close();
            return records;
        }
        #endregion
    }
}
