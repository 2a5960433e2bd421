/*
 * Maps a MenuType to the concrete item that wraps a command. SideMenu gives a button-style
 * SideMenuItem; SubMenu and every other value give a context-menu SubMenuItem.
 */
namespace Calsarix.Core
{
    using Contracts;
    using Library;

    internal static class MenuItemFactory
    {
        public static IMenuItem Create(MenuType menuType, IMenuCommand command)
        {
            IMenuItem result = null;
      
            switch (menuType)
            {
                case MenuType.SubMenu:
                    result = new SubMenuItem(command);
                    break;
                case MenuType.SideMenu:
                    result = new SideMenuItem(command);
                    break;
                default:
                    result = new SubMenuItem(command);
                    break;
            }

            return result;
        }
    }
}
