namespace Calsarix.Library.Contracts
{
    /// <summary>
    /// Represents service for creating IStatusBar element.
    /// </summary>
    public interface IStatusBarService : IService
    {
        /// <summary>
        /// Register specified item.
        /// </summary>
        /// <param name="type">Type of item</param>
        /// <param name="position">Position of item</param>
        /// <returns>Return IStatusBarItem item</returns>
        IStatusBarItem RegisterItem(StatusBarItemType type, int position);
    }
}
