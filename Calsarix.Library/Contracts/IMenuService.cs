/*
 * Contract registering IMenuCommands at top level or under a parent string or IMenuItem, returning
 * IMenuItems that UnregisterMenuItem accepts.
 */
namespace Calsarix.Library.Contracts
{
    public interface IMenuService : IService
    {
        IMenuItem RegisterMenuItem(IMenuCommand menuCommand);

        IMenuItem RegisterSubMenuItem(string parentItem, IMenuCommand menuCommand);

        IMenuItem RegisterSubMenuItem(IMenuItem parentItem, IMenuCommand menuCommand);

        void UnregisterMenuItem(IMenuItem menuItem);
    }
}
