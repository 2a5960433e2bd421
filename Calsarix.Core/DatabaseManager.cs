/*
 * Wraps one SQLite connection to a database with an Options key/value table and a RecentFiles
 * table. Connect must run before any other call; it opens the file and binds the cached
 * last_insert_rowid command. Each other statement builds, runs and disposes its own parameterised
 * command. Callers choose between insert and update themselves, for example by checking
 * IsOptionExists before InsertOption or UpdateOption.
 */
namespace Calsarix.Core
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SQLite;
    using System.IO;
    using Contracts;
    using Library.Navigation;

    internal class DatabaseManager
    {
        private SQLiteConnection databaseConnection;
        private SQLiteCommand getLastIdCommand;
        /// <summary>
        /// The file path is appended to this prefix verbatim to form the connection string.
        /// </summary>
        private string connectionString = "data source=";

        public DatabaseManager()
        {
            // At this point the connection is still null, so the command has no connection until
            // Connect assigns one.
            this.getLastIdCommand = this.createGetLastIdCommand();
        }

        public void Connect(string filePath)
        {
            // A missing file raises FileNotFoundException before any connection is attempted.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException(
                    string.Format("Database file {0} not found", filePath));
            }

            // Calling Connect again closes the previous connection before replacing it.
            if (this.databaseConnection != null)
                this.databaseConnection.Close();
      
            this.databaseConnection = new SQLiteConnection(this.connectionString + filePath);
            this.databaseConnection.Open();
            // Rebinds the cached command so GetLastId queries the newly opened connection.
            this.getLastIdCommand.Connection = this.databaseConnection;
        }
    
        public void Close()
        {
            this.databaseConnection.Close();
        }

        public void InsertRecentFiles(
            string fileName,
            string format,
            float lastLatitude,
            float lastLongtitude,
            byte lastZoomLevel)
        {
            // LastOpen is stamped by SQLite's DATETIME('NOW'), which yields UTC text, not by the
            // caller's clock.
            string sql =
                "INSERT INTO RecentFiles (LastOpen, FileName, Format,"
                + " LastLatitude, LastLongtitude, LastZoomLevel) " 
                + "VALUES (DATETIME('NOW'), @fileName, @format, @lastLatitude, @lastLongtitude, @lastZoomLevel)";

            this.executeNonQuery(
                sql,
                new SQLiteParameter("@fileName", fileName),
                new SQLiteParameter("@format", format),
                new SQLiteParameter("@lastLatitude", lastLatitude),
                new SQLiteParameter("@lastLongtitude", lastLongtitude),
                new SQLiteParameter("@lastZoomLevel", lastZoomLevel));
        }

        public void InsertOption(string optionKey, string optionValue)
        {
            string sql = "INSERT INTO Options (Key, Value) VALUES (@key, @value)";

            this.executeNonQuery(
                sql,
                new SQLiteParameter("@key", optionKey),
                new SQLiteParameter("@value", optionValue));
        }

        /// <summary>
        /// Touches only LastOpen; if no row has this file name, nothing changes and no error is
        /// raised.
        /// </summary>
        public void UpdateRecentFiles(string fileName)
        {
            string sql =
                "UPDATE RecentFiles SET LastOpen = DATETIME('NOW') WHERE FileName = @fileName";

            this.executeNonQuery(sql, new SQLiteParameter("@fileName", fileName));
        }

        /// <summary>
        /// Updates the stored position and zoom but leaves LastOpen as it was.
        /// </summary>
        public void UpdateRecentFiles(
            string fileName, 
            float lastLatitude, 
            float lastLongtitude, 
            byte lastZoomLevel)
        {
            var sql =
                "UPDATE RecentFiles SET lastLatitude = @lastLatitude, "
                + "lastLongtitude = @lastLongtitude, lastZoomLevel = @lastZoomLevel WHERE FileName = @fileName";

            this.executeNonQuery(
                sql,
                new SQLiteParameter("@lastLatitude", lastLatitude),
                new SQLiteParameter("@lastLongtitude", lastLongtitude),
                new SQLiteParameter("@lastZoomLevel", lastZoomLevel),
                new SQLiteParameter("@fileName", fileName));
        }

        public void UpdateOption(string key, string value)
        {
            string sql = "UPDATE Options SET Value = @value WHERE Key = @key";
            
            this.executeNonQuery(
                sql,
                new SQLiteParameter("@value", value),
                new SQLiteParameter("@key", key));
        }

        /// <summary>
        /// The affected-row count is discarded, so an update that matches no row looks the same as
        /// one that succeeds.
        /// </summary>
        private void executeNonQuery(string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteCommand command = 
                new SQLiteCommand(sql, this.databaseConnection))
            {
                command.Parameters.AddRange(parameters);
                command.ExecuteNonQuery();
            }
        }

        public bool IsOptionExists(string key)
        {
            string sql = "SELECT 1 FROM Options WHERE Key = @key";
            
            return this.isExists(sql, new SQLiteParameter("@key", key));
        }

        public bool IsRecentFileExists(string fileName)
        {
            string sql = "SELECT 1 FROM RecentFiles WHERE FileName = @fileName";

            return this.isExists(sql, new SQLiteParameter("@fileName", fileName));
        }

        /// <summary>
        /// Runs the given SQL with no parameters and reports whether it returns any row.
        /// </summary>
        public bool isExists(string sql)
        {
            return this.isExists(sql, new SQLiteParameter[0]);
        }

        private bool isExists(string sql, params SQLiteParameter[] parameters)
        {
            bool result = false;
            using (SQLiteCommand command = 
                new SQLiteCommand(sql, this.databaseConnection))
            {
                command.Parameters.AddRange(parameters);

                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    // HasRows answers without advancing the reader, so no row values are read.
                    result = reader.HasRows;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first Value for the key, or an empty string when no row exists, so a missing
        /// key and a stored empty value look alike.
        /// </summary>
        public string SelectOptions(string key)
        {
            string result = string.Empty;

            using (SQLiteCommand command = 
                new SQLiteCommand(this.databaseConnection))
            {
                command.CommandText = "SELECT Value FROM Options WHERE Key = @key";
                command.Parameters.AddWithValue("@key", key);

                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        result = reader.GetString(0);
                    }
                }
            }

            return result;
        }

        public List<IRecentFile> SelectRecentFiles(int numberOfRecentFiles)
        {
            // Newest first by LastOpen; the count is formatted into the SQL text rather than
            // passed as a parameter.
            string sql = string.Format(
                "SELECT * FROM RecentFiles ORDER BY LastOpen "
                + "DESC LIMIT {0}", 
                numberOfRecentFiles);
            
            return this.executeRecentFilesReader(sql);
        }

        public IRecentFile SelectRecentFile(string fileName)
        {
            string sql = "SELECT * FROM RecentFiles WHERE FileName = @fileName";

            List<IRecentFile> list = this.executeRecentFilesReader(
                sql, new SQLiteParameter("@fileName", fileName));

            // Null means no matching row; with duplicate file names only the first row returned is
            // used.
            if (list == null)
            {
                return null;
            }
            else
            {
               return list[0];
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when no rows are read. Columns are read by position: 1
        /// LastOpen, 2 FileName, 3 Format, 4 to 6 position and zoom, with column 0 skipped. This
        /// ties the reader to the table's column order under SELECT *. Column 5 is passed to Wgs84
        /// before column 4.
        /// </summary>
        private List<IRecentFile> executeRecentFilesReader(
            string sql, params SQLiteParameter[] parameters)
        {
            List<IRecentFile> result = null;

            using (SQLiteCommand command =
                new SQLiteCommand(sql, this.databaseConnection))
            {
                command.Parameters.AddRange(parameters);

                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (result == null)
                        {
                            result = new List<IRecentFile>();
                        }

                        var recentFile = new RecentFile
                        {
                            LastOpen = reader.GetDateTime(1),
                            FileName = reader.GetString(2),
                            Format = reader.GetString(3),
                            LastCoordinates =
                                new Wgs84(reader.GetFloat(5),
                                    reader.GetFloat(4)),
                            LastZoomLevel = reader.GetByte(6)
                        };

                        result.Add(recentFile);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the rowid of the last insert on this connection; SQLite yields 0 when there has
        /// been none, and the method also returns 0 if no row is read.
        /// </summary>
        public int GetLastId()
        {
            using (var reader = this.getLastIdCommand.ExecuteReader())
            {
                if (reader.Read())
                {
                    return reader.GetInt32(0);
                }
            }
   
            return 0;
        }

        private SQLiteCommand createGetLastIdCommand()
        {
            return new SQLiteCommand("Select last_insert_rowid();")
                       {Connection = this.databaseConnection};
        }
    }
}
