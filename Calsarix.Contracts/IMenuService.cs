/*
 * Registers menu commands either as top-level items by menu type or as children of a parent given
 * by name or by item. Each call returns the created item, which is what UnregisterMenuItem takes.
 */
using System;
using Calsarix.Library;

namespace Calsarix.Contracts
{
    public interface IMenuService : IService
    {
        IMenuItem RegisterMenuItem(MenuType menuType, IMenuCommand menuCommand);

        IMenuItem RegisterSubMenuItem(String parentItem, IMenuCommand menuCommand);

        IMenuItem RegisterSubMenuItem(IMenuItem parentItem, IMenuCommand menuCommand);

        void UnregisterMenuItem(IMenuItem menuItem);
    }
}
