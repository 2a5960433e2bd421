/*
 * Stores options and recent files through a DatabaseManager connected to the settings database
 * file. The composition container calls OnImportsSatisfied, which opens the connection, and all
 * other methods need that connection; UnloadService closes it. Writes are upserts: each Add method
 * looks for an existing row, updates it if one is found, and inserts one otherwise.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Calsarix.Contracts;

namespace Calsarix.Core
{
    [Export(typeof(IDatabaseService))]
    public class DatabaseService : IDatabaseService, IPartImportsSatisfiedNotification
    {
        #region Constants

        private const string SettingsDatabase = "settings.db";

        #endregion

        #region Fields

        private bool isInitialized = false;
        private DatabaseManager databaseManager;

        #endregion

        #region Properties

        public bool IsInitialized { get { return this.isInitialized; } }

        #endregion

        #region Public Methods

        public void InitializeService()
        {
            this.databaseManager = new DatabaseManager();
            this.databaseManager.Connect(SettingsDatabase);

            // The flag is set only after Connect returns, so if Connect throws, IsInitialized
            // stays false.
            this.isInitialized = true;
        }

        public void UnloadService()
        {
            this.databaseManager.Close();
        }

        public void AddOption(string key, string value)
        {
            if (this.databaseManager.IsOptionExists(key))
                this.databaseManager.UpdateOption(key, value);
            else
                this.databaseManager.InsertOption(key, value);
        }

        public void AddRecentFile(IRecentFile file)
        {
            if (this.databaseManager.IsRecentFileExists(file.FileName))
            {
                // The saved position and zoom are overwritten only when the file has a positive
                // zoom and a non-zero latitude. Otherwise the overload that takes just the name is
                // used. Inserts store the coordinates whatever their values.
                if (file.LastZoomLevel > 0 && file.LastCoordinates.Latitude != 0)
                    this.databaseManager.UpdateRecentFiles(file.FileName, file.LastCoordinates.Latitude, file.LastCoordinates.Longitude, file.LastZoomLevel);
                else
                    this.databaseManager.UpdateRecentFiles(file.FileName);
            }
            else
                this.databaseManager.InsertRecentFiles(file.FileName, file.Format, file.LastCoordinates.Latitude, file.LastCoordinates.Longitude, file.LastZoomLevel);
        }

        public string GetOption(string key)
        {
            return this.databaseManager.SelectOptions(key);
        }

        public List<IRecentFile> GetRecentFiles()
        {
            // Returns at most five entries by default.
            return GetRecentFiles(5);
        }

        public List<IRecentFile> GetRecentFiles(int numberOfRecent)
        {
            List<IRecentFile> recentFiles = this.databaseManager.SelectRecentFiles(numberOfRecent);

            // A null result becomes an empty list, so callers can enumerate the result without
            // checking for null.
            if (recentFiles == null)
                recentFiles = new List<IRecentFile>();

            return recentFiles;
        }

        public IRecentFile GetRecentFile(string fileName)
        {
            return this.databaseManager.SelectRecentFile(fileName);
        }

        #endregion

        #region Service Event Handlers

        public void OnImportsSatisfied()
        {
            InitializeService();
        }

        #endregion
    }
}
