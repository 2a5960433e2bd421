/*
 * Builds and manages the side menu and the application menu placed inside it. After the container
 * sets the imports, OnImportsSatisfied creates the application menu control, adds it to the side
 * menu at position 0, and registers the full screen and Exit commands. RegisterMenuItem creates
 * each item through MenuItemFactory and places it using the command's semicolon-separated lists of
 * headers it must follow or precede. Submenu items are added at position 0 of a parent, which can
 * be looked up by header in the side menu.
 */
using System;
using System.Linq;
using System.ComponentModel.Composition;
using Calsarix.Library;
using Calsarix.Contracts;
using Calsarix.Core.Controls;

namespace Calsarix.Core.Services
{
    [Export(typeof(IMenuService))]
    public class MenuService : IMenuService, IPartImportsSatisfiedNotification
    {
        #region Fields

        private bool isInitialized = false;

        [Import(typeof(IApplicationService))]
        private IApplicationService applicationService = null;

        /// <summary>
        /// Imported by the contract name SideMenu, so the export must use that exact name.
        /// </summary>
        [Import("SideMenu", typeof(IMenu))]
        IMenu sideMenu = null;

        private ApplicationMenuControl applicationMenu;

        #endregion

        #region Properties

        public bool IsInitialized { get { return this.isInitialized; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// For menu types other than ApplicationMenu and SideMenu, the item is still created and
        /// returned but is not added to any menu.
        /// </summary>
        public IMenuItem RegisterMenuItem(MenuType menuType, IMenuCommand menuCommand)
        {
            IMenuItem menuItem = MenuItemFactory.Create(menuType, menuCommand);
            int insertPosition = 0;

            switch (menuType)
            {
                case MenuType.ApplicationMenu:
                    // applicationMenu is created by createDefaultMenuItems and is null before
                    // initialization has run.
                    insertPosition = findInsertIndex(applicationMenu, menuCommand.RegistreBefore, menuCommand.RegistreAfter);
                    applicationMenu.AddItem(menuItem, insertPosition);
                    break;

                case MenuType.SideMenu:
                    insertPosition = findInsertIndex(sideMenu, menuCommand.RegistreBefore, menuCommand.RegistreAfter);
                    sideMenu.AddItem(menuItem, insertPosition);
                    break;

                default:
                    break;
            }

            return menuItem;
        }

        public IMenuItem RegisterSubMenuItem(string parentItem, IMenuCommand menuCommand)
        {
            int index = findIndexOfItem(parentItem);

            if (index < 0)
                return null;

            // Only side menu headers are searched. When no header matches, null is returned and
            // nothing is created.
            return RegisterSubMenuItem(sideMenu[index], menuCommand);
        }

        public IMenuItem RegisterSubMenuItem(IMenuItem parentItem, IMenuCommand menuCommand)
        {
            IMenuItem menuItem = MenuItemFactory.Create(MenuType.SubMenu, menuCommand);
            parentItem.AddItem(menuItem, 0);

            return menuItem;
        }

        public void UnregisterMenuItem(IMenuItem menuItem)
        {

        }

        #endregion

        #region Private Methods

        private int findIndexOfItem(string itemName)
        {
            for (int i = 0; i < this.sideMenu.Count; i++)
            {
                // Headers are compared exactly, and the first match is used.
                if (itemName == this.sideMenu[i].Command.Header)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Places the item after the last existing item whose header is in the after list, then
        /// moves it to the first item at or past that point whose header is in the before list.
        /// Example: with [A, B, C, D], after "A" and before "C;D", the after pass gives 1, the
        /// backward before pass ends at C, and 2 is returned, placing the item between B and C.
        /// With no lists the result is 0.
        /// </summary>
        private int findInsertIndex(IMenu menu, string registreBefore, string registreAfter)
        {
            string[] before = null;
            string[] after = null;
            int position = 0;

            // A null or empty string means there is no constraint on that side.
            if (!string.IsNullOrEmpty(registreBefore))
                before = registreBefore.Split(';');

            if (!string.IsNullOrEmpty(registreAfter))
                after = registreAfter.Split(';');

            for (int i = 0; (after != null) && i < menu.Count; i++)
            {
                if (after.Any(a => a == menu[i].Command.Header))
                {
                    position = i + 1;
                }
            }

            // The before pass starts at the after position, so before matches earlier in the menu
            // are ignored and the after rule wins when both cannot hold.
            int start = position;

            for (int i = menu.Count - 1; (before != null) && i >= start; i--)
            {
                if (before.Any(a => a == menu[i].Command.Header))
                {
                    position = i;
                }
            }

            return position;
        }

        #endregion

        #region Service Event Handlers

        public void InitializeService()
        {
            createDefaultMenuItems();
            // The flag is set only after the default items exist.
            isInitialized = true;
        }
        
        public void UnloadService()
        {
        }

        public void OnImportsSatisfied()
        {
            InitializeService();
        }

        void createDefaultMenuItems()
        {
            // Application Menu
            IMenuCommand appMenuCmd = new MenuCommand
            {
                Header = "Li",
                IsEnabled = true,
                Action = null
            };
            this.applicationMenu = new ApplicationMenuControl { Command = appMenuCmd };
            // The application menu control is itself a side menu item, added at position 0.
            this.sideMenu.AddItem(this.applicationMenu, 0);

            // Full Screen button
            IMenuCommand fullScreenCmd = new MenuCommand
            {
                Header = "FS",
                IsEnabled = true,
                Action = (object parametr) => { this.applicationService.IsFullScreen = !this.applicationService.IsFullScreen; },
            };
            // This command has no before or after list, so findInsertIndex returns 0 for it.
            this.RegisterMenuItem(MenuType.SideMenu, fullScreenCmd);

            // Exit item
            IMenuCommand exitCmd = new MenuCommand
            {
                Header = "Exit",
                IsEnabled = true,
                RegistreAfter = "Open;Recent Maps",
                Action = (object parametr) => { applicationService.Shutdown(); },
            };
            // Exit's after list is applied only at this call, while the application menu is still
            // empty, so Exit lands at position 0. Items added later are placed by their own lists.
            this.RegisterMenuItem(MenuType.ApplicationMenu, exitCmd);
        }

        #endregion
    }
}
