/*
 * Application-wide service that passes full screen state and shutdown to the imported main window
 * and reports the working directory as the application root.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Composition;
using Calsarix.Contracts;

namespace Calsarix.Core.Services
{
    [Export(typeof(IApplicationService))]
    public class ApplicationService : IApplicationService, IPartImportsSatisfiedNotification
    {
        #region Fields

        private bool isInitialized = false;

        #endregion

        #region Properties

        [Import(typeof(IMainWindow))]
        public IMainWindow MainWindow { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Casts the main window to Form, so the imported IMainWindow must be a Form.
        /// </summary>
        public void Shutdown()
        {
            ((Form)this.MainWindow).Close();
        }

        public bool IsFullScreen 
        {
            get { return this.MainWindow.IsFullScreen; }
            set { this.MainWindow.IsFullScreen = value; }
        }

        public bool IsInitialized 
        { 
            get { return this.isInitialized; } 
        }

        public string ApplicationRoot
        {
            // This is the process's current directory at the time of the call, so it changes
            // whenever Environment.CurrentDirectory changes.
            get { return Environment.CurrentDirectory; }
        }

        public void InitializeService()
        {
            // OnImportsSatisfied does not call this method, so IsInitialized stays false until
            // some caller invokes it.
            this.isInitialized = true;
        }

        public void UnloadService()
        {

        }

        public void OnImportsSatisfied()
        {
            
        }

        #endregion
    }
}
