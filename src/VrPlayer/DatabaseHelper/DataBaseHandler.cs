using System.Collections.Generic;
using System.Linq;
using System.IO;
using SQLite4Unity3d;
using System;
using UnityEngine;
using VrPlayer.Environment;
using VrPlayer.Library;

namespace VrPlayer.DatabaseHelper
{
    public class DataBaseHandler
    {
        /// <summary>
        /// Set once by CreateDataBase during construction and shared with subclasses, which query
        /// it directly.
        /// </summary>
        protected SQLiteConnection m_Connection;
        private string m_DatabaseName = "PlayerSqlite.db";

        /// <summary>
        /// Uses the default file name without copying, so a missing file is created empty.
        /// </summary>
        public DataBaseHandler()
        {
            CreateDataBase(m_DatabaseName);
        }

        /// <summary>
        /// Passes copy as true, unlike the parameterless constructor.
        /// </summary>
        public DataBaseHandler(string DatabaseName)
        {
            CreateDataBase(DatabaseName,true);
        }

        public DataBaseHandler(string DatabaseName, bool copy)
        {
            CreateDataBase(DatabaseName, copy);
        }


        private void CreateDataBase(string DatabaseName, bool copy = false)
        {
            // Open the connection to the database
            // e.g. Application.persistentDataPath + "\\" + DatabaseName (Win)
            var dbPath = string.Format(@"{0}/{1}",
                EnvironmentVariable.persistentDataPath, DatabaseName);

            // The copy runs only when asked for and the file is absent, so an existing database,
            // including one copied earlier, is never overwritten.
            if (copy && !File.Exists(dbPath))
            {
                LogManager.Error("Database not in Persistent path " + dbPath);
                // If not, we copy it from the StreamingAssets
                var url = "jar:file://" + EnvironmentVariable.dataPath + "!/assets/" + DatabaseName;

                var loadDb = new WWW(url);
                while (!loadDb.isDone)
                {
                }
                // then save to Application.persistentDataPath
                File.WriteAllBytes(dbPath, loadDb.bytes);
                LogManager.Debug("Database written");
            }

            // ReadWrite with Create opens the file or creates an empty one, so without a copy the
            // database starts with no tables.
            m_Connection = new SQLiteConnection(dbPath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);
        }

        //获取数据库的版本
        public int GetUserVersion()
        {
            // Reads the integer kept in the database header; a new file reports 0.
            string sql = "pragma user_version";
            return m_Connection.ExecuteScalar<int>(sql);
        }

        public int SetUserVersion(int ver)
        {
            string sql = string.Format("pragma user_version={0}", ver);
            return m_Connection.ExecuteScalar<int>(sql);
        }

        /// <summary>
        /// 创建一个表(可以带有int,string)
        /// Creates the table.
        /// </summary>
        /// <returns>The table.</returns>
        public int CreateTable<T>()
        {
            return (int)m_Connection.CreateTable<T>();
        }

        /// <summary>
        /// 删除所有记录
        /// Deletes all records.
        /// </summary>
        /// <returns>The all records.</returns>
        public int DeleteAllRecords<T>()
        {
            return m_Connection.DeleteAll<T>();
        }

        /// <summary>
        /// 添加一个新的记录
        /// Inserts the record.
        /// </summary>
        /// <returns>The record.</returns>
        /// <param name="obj">Object.</param>
        public int InsertRecord(object obj)
        {
            // The library fills an auto-increment Id on obj after the insert; the result is the
            // number of rows added.
            return m_Connection.Insert(obj);
        }

        public int DeleteRecord<T>(object PK)
        {
            // Deletes by primary key value; the result is 0 when no row has that key.
            return m_Connection.Delete<T>(PK);
        }

        public int DropTable<T>()
        {
            return m_Connection.DropTable<T>();
        }

        /// <summary>
        /// 根据主键返回记录
        /// Gets the record.
        /// </summary>
        /// <returns>The record.</returns>
        /// <param name="pk">Pk.</param>
        public T GetRecord<T>(object pk) where T : new()
        {
            // Throws when no row has this key, whereas the subclasses' GetByName returns null.
            return m_Connection.Get<T>(pk);
        }

        /// <summary>
        /// 返回表里的所有记录
        /// Gets all records.
        /// </summary>
        /// <returns>The all records.</returns>
        public List<T> GetAllRecords<T>() where T : new()
        {
            TableMapping Table = m_Connection.GetMapping(typeof(T));
            string sql = string.Format("select * from \"{0}\"", Table.TableName);

            return m_Connection.Query<T>(sql);
        }

        public List<T> GetAllRecordsDesc<T>(string field) where T : new()
        {
            TableMapping Table = m_Connection.GetMapping(typeof(T));
            // The field is quoted as an identifier with inner quotes doubled, and null becomes an
            // empty name; e.g. PlayTime becomes "PlayTime".
            string sql = string.Format("select * from \"{0}\" order by \"{1}\" desc", Table.TableName, (field ?? string.Empty).Replace("\"", "\"\""));

            return m_Connection.Query<T>(sql);
        }

        public List<T> GetAllRecordsAsc<T>(string field) where T : new()
        {
            TableMapping Table = m_Connection.GetMapping(typeof(T));
            string sql = string.Format("select * from \"{0}\" order by \"{1}\" asc", Table.TableName, (field ?? string.Empty).Replace("\"", "\"\""));

            return m_Connection.Query<T>(sql);
        }

        public List<T> GetRecordByExpr<T>(string expr) where T : new()
        {
            TableMapping Table = m_Connection.GetMapping(typeof(T));
            // expr is appended verbatim after the table name, so callers pass the whole tail, e.g.
            // where Id > 3 order by Id.
            string sql = string.Format("select * from \"{0}\" {1}", Table.TableName, expr);

            return m_Connection.Query<T>(sql);
        }

        public T GetFirstRecordById<T>() where T : new()
        {
            TableMapping Table = m_Connection.GetMapping(typeof(T));
            // In SQLite, bare columns selected next to min() come from the row that holds the
            // minimum, so the single row returned is the record with the smallest primary key.
            string sql = string.Format("select min({0}), * from \"{1}\" ", Table.PK.Name, Table.TableName);

            return m_Connection.Query<T>(sql).FirstOrDefault();
        }

        public bool Exist<T>() where T : new()
        {
            int count = 0;

            TableMapping Table = m_Connection.GetMapping(typeof(T));
            List<SQLiteConnection.ColumnInfo> cols = m_Connection.GetTableInfo(Table.TableName);

            count = cols.Count;

            if (count != 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public int UpdateRecord(object obj)
        {
            // Finds the row by obj's primary key and returns the number of rows changed, or 0 when
            // that key is absent.
            return m_Connection.Update(obj);
        }

        public int GetRecordLength<T>() where T : new()
        {
            // Turned into a count query on the table, so rows are not loaded.
            return m_Connection.Table<T>().Count();
        }

        public void Close()
        {
            m_Connection.Close();
        }
    }
}
