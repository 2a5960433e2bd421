/*
 * Lets callers add status bar items: RegisterItem creates an item of the requested type through
 * StatusBarFactory, inserts it into the status bar that MEF imports, and returns it to the caller.
 */
using System.ComponentModel.Composition;
using Calsarix.Contracts;

namespace Calsarix.Core.Services
{
    [Export(typeof(IStatusBarService))]
    public class StatusBarService : IStatusBarService, IPartImportsSatisfiedNotification
    {
        [Import]
        private IStatusBar statusBar = null;
        
        private bool isInitialized = false;
        public bool IsInitialized
        {
            get { return isInitialized; }
        }

        public void InitializeService()
        {
            isInitialized = true;
        }

        public void UnloadService()
        {
        }

        /// <summary>
        /// The returned item is the same instance the status bar now holds.
        /// </summary>
        public IStatusBarItem RegisterItem(StatusBarItemType type, int position)
        {
            IStatusBarItem item = StatusBarFactory.CreateItem(type);
            statusBar.InsertItem(position, item);
            return item;
        }

        #region IPartImportsSatisfiedNotification Members

        public void OnImportsSatisfied()
        {
            InitializeService();
        }

        #endregion
    }
}
