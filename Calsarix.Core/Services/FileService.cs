/*
 * Opens and closes map files through a set of format handlers supplied by composition, and keeps a
 * database record of recently opened files together with the map view last seen for each. Once all
 * imports are set, it registers Open and Recent Files menu entries that lead into the same open
 * path. The first file opened while no file is the parent becomes the parent: opening it restores
 * the saved zoom and centre on the map, and closing it stores the current ones back. Both menu
 * paths call CloseAll before opening, so the file they open becomes the new parent.
 */
using Calsarix.Contracts;
using Calsarix.Library;
using Calsarix.Library.Navigation;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Calsarix.Core.Services
{
    /// <summary>
    /// Exported as IFileService, so other parts receive this instance through composition rather
    /// than creating it.
    /// </summary>
    [Export(typeof(IFileService))]
    public class FileService : IFileService, IPartImportsSatisfiedNotification
    {
        #region Const
        private const string FileNotFound = "File not found";
        #endregion
        #region Import
        [Import]
        private IMenuService menuService = null;
        [Import]
        private IDialogService dialogService = null;
        [Import]
        private IDatabaseService databaseService = null;
        [Import("MainMapControl", typeof(IMapControl))]
        private IMapControl map = null;
        /// <summary>
        /// The order of this list is the order used both for the dialog filter and for matching
        /// formats.
        /// </summary>
        [ImportMany(typeof(IFileFormatHandler), AllowRecomposition = true)]
        private List<IFileFormatHandler> formatHandlers = null;
        #endregion
        #region Properties
        public bool IsInitialized
        {
            get { return isInitialized; }
        }
        #endregion
        #region Fields
        /// <summary>
        /// The handler of the file the user opened first; its file is the one whose view is saved
        /// to and restored from the recent file record. It is null while no file is open.
        /// </summary>
        IFileFormatHandler parentFormatHandler;

        bool isInitialized = false;
        #endregion
        #region Method
        /// <summary>
        /// Menu registration needs the database, menu and handler imports, so it runs only after
        /// composition has set them.
        /// </summary>
        public void InitializeService()
        {
            registerRecentFilesMenuItem();
            registerFileOpenMenuItem();
            isInitialized = true;
        }

        public void UnloadService()
        {
        }

        /// <summary>
        /// Check file exists
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool Exists(string filePath)
        {
            return File.Exists(filePath);
        }
        /// <summary>
        /// Find format and open file
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="format"></param>
        public void OpenFile(string filePath, string format)
        {
            // Path.GetExtension keeps the dot, e.g. "maps\area.xyz" gives ".xyz", so handlers must
            // list extensions with the dot; the comparison is case-sensitive.
            string fileExtension = Path.GetExtension(filePath);
            for (int i = 0; i < formatHandlers.Count; i++)
            {
                // The first handler whose name equals the format or whose extensions contain the
                // file's extension wins; if none matches, the call does nothing.
                if (formatHandlers[i].FormatName == format || formatHandlers[i].FormatExtensions.Any(e => e == fileExtension))
                {
                    OpenFile(filePath, formatHandlers[i]);
                    return;
                }
            }
        }
        /// <summary>
        /// Open file with spesific handler
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="formatHandler"></param>
        public void OpenFile(string filePath, IFileFormatHandler formatHandler)
        {
            // A missing file shows an error dialog and leaves every handler unchanged.
            if (Exists(filePath))
            {
                // CurrentlyOpened is set before the parent is chosen because setRecentFiles reads
                // the path from the parent handler.
                formatHandler.CurrentlyOpened = filePath;
                // Only the first file opened with no parent becomes the parent; its saved view is
                // restored before the handler opens the file.
                if (parentFormatHandler == null)
                {
                    parentFormatHandler = formatHandler;
                    setRecentFiles();
                }
                formatHandler.Open(filePath);
            }
            else
            {
                dialogService.ShowErrorDialog(string.Format("{0}: {1}", FileNotFound, filePath));
            }
        }
        /// <summary>
        /// Open file dialog for user to select file
        /// </summary>
        public void OpenFileWithDialog()
        {
            string filter = buildFilter();
            string fileName;
            int handlerIndex;
            // When this returns false, nothing is closed or opened.
            if (dialogService.OpenFileDialog(filter, out fileName, out handlerIndex))
            {
                CloseAll();
                // The returned index is one-based, matching the filter built from formatHandlers
                // in order, so the first format maps to handler 0.
                OpenFile(fileName, formatHandlers[handlerIndex - 1]);
            }
        }
        /// <summary>
        /// Close all files from all active file format handlers
        /// </summary>
        public void CloseAll()
        {
            for (int i = 0; i < formatHandlers.Count; i++)
            {
                closeFile(i);
            }
            // Cleared only after the loop, because closeFile compares each handler with the parent
            // to save its view.
            parentFormatHandler = null;
        }
        /// <summary>
        /// Close file which was opened by user
        /// </summary>
        public void CloseParent()
        {
            // Saves the parent's view, then clears the parent so the next opened file becomes the
            // new one.
            closeFile(parentFormatHandler);
            parentFormatHandler = null;
        }
        /// <summary>
        /// Register Recent Files Menu item with all recently opened files
        /// </summary>
        private void registerRecentFilesMenuItem()
        {
            // The submenu is built once from the records present when the service starts.
            List<IRecentFile> recentFiles = databaseService.GetRecentFiles();
            IMenuCommand recentFilesCommand = new MenuCommand()
            {
                Header = "Recent Files",
                IsEnabled = recentFiles.Count > 0,
                RegistreAfter = "Open",
                RegistreBefore = "Exit",
            };
            // Recent Files is placed after Open and before Exit, and stays disabled when there are
            // no records.
            IMenuItem item = menuService.RegisterMenuItem(MenuType.ApplicationMenu, recentFilesCommand);
            foreach (var recentFile in recentFiles)
            {
                // Each entry closes everything first, then opens the path passed to the action
                // with the format stored in its record; the foreach variable is captured per
                // iteration, so each entry keeps its own record.
                IMenuCommand command = new MenuCommand()
                {
                    Header = recentFile.FileName,
                    IsEnabled = true,
                    Action = parametr => { CloseAll(); OpenFile(parametr.ToString(), recentFile.Format); }
                };
                menuService.RegisterSubMenuItem(item, command);
            }
        }
        /// <summary>
        /// Register File Open Menu item
        /// </summary>
        private void registerFileOpenMenuItem()
        {
            // Disabled when no format handler was composed, since the dialog would have no formats
            // to offer.
            IMenuCommand command = new MenuCommand()
            {
                Header = "Open",
                IsEnabled = formatHandlers.Count > 0,
                RegistreBefore = "Recent Files;Exit",
                Action = (parametr) => OpenFileWithDialog()
            };
            menuService.RegisterMenuItem(MenuType.ApplicationMenu, command);
        }
        /// <summary>
        /// Close file in specific file format handler
        /// </summary>
        /// <param name="handlerIndex"></param>
        private void closeFile(int handlerIndex)
        {
            closeFile(formatHandlers[handlerIndex]);
        }
        /// <summary>
        /// Close file in specific file format handler
        /// </summary>
        /// <param name="formatHandler"></param>
        private void closeFile(IFileFormatHandler formatHandler)
        {
            // Handlers with nothing opened are skipped, so CloseAll can walk every handler.
            if (string.IsNullOrEmpty(formatHandler.CurrentlyOpened)) return;
            formatHandler.Close();
            // The parent's view is saved before CurrentlyOpened is cleared, because setRecentFiles
            // looks up the record by that path.
            if (formatHandler == parentFormatHandler) setRecentFiles(true);
            formatHandler.CurrentlyOpened = string.Empty;
        }
        /// <summary>
        /// Update recent file
        /// </summary>
        private void setRecentFiles()
        {
            setRecentFiles(false);
        }
        private void setRecentFiles(bool isExit)
        {
            // A path with no record gets a new one holding only name and format; no view is saved
            // or restored on that call.
            string currentlyOpened = parentFormatHandler.CurrentlyOpened;
            IRecentFile recentFile = databaseService.GetRecentFile(currentlyOpened);
            if (recentFile == null)
            {
                recentFile = new RecentFile() { FileName = currentlyOpened, Format = parentFormatHandler.FormatName };
            }
            else if (isExit)
            {
                // On close, the current zoom and centre are stored in the existing record.
                recentFile.LastZoomLevel = map.ZoomLevel;
                recentFile.LastCoordinates = map.MapCenter;
            }
            else if (recentFile.LastZoomLevel > 0)
            {
                // On open, a stored zoom above zero restores the view; zero is treated as no view
                // having been saved.
                map.ZoomLevel = recentFile.LastZoomLevel;
                map.MapCenter = recentFile.LastCoordinates;
            }
            // The record is passed back in every case, new or updated.
            databaseService.AddRecentFile(recentFile);
        }
        /// <summary>
        /// Build OpenFile sting format
        /// </summary>
        /// <returns></returns>
        private string buildFilter()
        {
            // Builds pairs of display name and pattern list, e.g. handler A with .a and .b and
            // handler C with .c give "A|*.a;*.b|C|*.c".
            StringBuilder fileFormat = new StringBuilder();
            for (int i = 0; i < formatHandlers.Count; i++)
            {
                fileFormat.AppendFormat("{0}|", formatHandlers[i].FormatName);
                string[] fileExtensions = formatHandlers[i].FormatExtensions;
                for (int j = 0; j < fileExtensions.Length; j++)
                {
                    fileFormat.AppendFormat("*{0}", fileExtensions[j]);
                    if (j < fileExtensions.Length - 1) fileFormat.Append(";");
                }
                if (i < formatHandlers.Count - 1) fileFormat.Append("|");
            }
            return fileFormat.ToString();
        }

        public void OnImportsSatisfied()
        {
            // The guard keeps a repeated call from registering the menu items a second time.
            if (!isInitialized)
                InitializeService();
        }
        #endregion

    }
}
