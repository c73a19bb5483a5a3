/*
 * Prepares the app's SQLite tables and prunes records for local videos whose files are gone.
 * TableInstance opens one handler per table, creates each table, seeds the user settings table
 * with a default row when it is empty, and closes every handler in a finally block. Instanced
 * reports whether the PlayerSqlite.db file already exists. DeleteInvalidRecord works only through
 * the static DatabaseHelper, which opens and closes a connection for each call it makes.
 */
using System.Collections.Generic;
using System.IO;
using VrPlayer.Library;

namespace  VrPlayer.DatabaseHelper
{
    public class DBTableCreate
    {
        private UserSetting settingDB;
        private ProgramSetting programSettingDB;
        private PlayHistory historyRecordDB;
        private BrowseDownloadHandler downloadDB;
        private BrowseHistoryHandler browseHistoryDB;
        private BookmarkHandler bookmarkDB;

		private LocalVideoHandler locatVideoDB;
        public DBTableCreate()
        {
          
        }

        public bool Instanced()
        {
            return DatabaseHelper.Exist ("PlayerSqlite.db");
        }

        public void TableInstance()
        {
            settingDB = new UserSetting();
            programSettingDB = new ProgramSetting();
            historyRecordDB = new PlayHistory();

              //浏览器数据库初始化,从原工程copy过来的 
            downloadDB = new BrowseDownloadHandler();
            browseHistoryDB = new BrowseHistoryHandler();
            bookmarkDB = new BookmarkHandler();

			locatVideoDB = new LocalVideoHandler();
            try
            {
				
				settingDB.CreateTable<UserSettingRecord>();
				programSettingDB.CreateTable<ProgramSettingRecord>();
				historyRecordDB.CreateTable<PlayHistoryRecord>();
                // Seeding only an empty table keeps the settings table at one row, which
                // DatabaseHelper later reads by Id 1.
                if (settingDB.GetRecordLength() == 0)
                {
                     settingDB.InsertRecord(SystemDefaultConfig.systemSetting);
                }

                downloadDB.CreateTable<BrowseDownloadRecord>();
                browseHistoryDB.CreateTable<BrowseHistoryRecord>();
                bookmarkDB.CreateTable<BookmarkRecord>();
				locatVideoDB.CreateTable<LocalVideoRecord>();
            }
            catch (System.Exception e)
            {
                // A failure is logged and swallowed, and every CreateTable call after the failing
                // step is skipped for this run. For example, an error in the seed insert leaves
                // the download, browse history, bookmark and local video tables uncreated.
                LogManager.Error("TableInstance error " + e);
                
            }
            finally
            {
                settingDB.Close();
                programSettingDB.Close();
                historyRecordDB.Close();

                downloadDB.Close();
                browseHistoryDB.Close();
                bookmarkDB.Close();
				locatVideoDB.Close();
            }
        }

		public void DeleteInvalidRecord()
		{
			List<LocalVideoRecord> list = DatabaseHelper.LocalVideo_GetAllRecords ();
			// A null list is treated as empty, so the loop does not run.
			int count = list != null ? list.Count : 0;
			string fileName = string.Empty;
			PlayHistoryRecord historyRecord=null;
			ProgramSettingRecord setRecord=null;
			BrowseDownloadRecord downloadRecord=null;
			for (int i = 0; i < count; i++) 
			{
				fileName = list [i].FileName;
				// A file missing from disk has its local video row and thumbnail removed. Its play
				// history, program setting and download rows are then looked up and deleted, each
				// of those three only when found.
				if (!File.Exists (fileName)) 
				{
					DatabaseHelper.LocalVideo_DeleteRecord (fileName);
					VrPlayer.Library.ThumbnailHelper.instance.DeleteThumbnailLocal (fileName);
					historyRecord = DatabaseHelper.PlayHistory_GetRecordByName (fileName);
					if (historyRecord != null) 
					{
						DatabaseHelper.PlayHistory_DeleteRecord (fileName);
					}
					setRecord = DatabaseHelper.ProgSetting_GetRecordByFileName (fileName);
					if (setRecord != null) 
					{
						DatabaseHelper.ProgSetting_DeleteRecord (fileName);
					}
					downloadRecord = DatabaseHelper.BrowseDownload_GetRecordByPath (fileName);
					if(downloadRecord!=null)
					{
						DatabaseHelper.BrowseDownload_DeleteRecord (downloadRecord);
					}
				}

			}
		}
    }
}
