namespace Calsarix.Library.Contracts
{
    /// <summary>
    /// Represents main multiuze menu.
    /// </summary>
    public interface IMainMenu
    {
        /// <summary>
        /// Gets menu items count.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets or sets main menu button name.
        /// </summary>
        string Header { get; set; }

        /// <summary>
        /// Insert or add to end menu command to menu.
        /// </summary>
        /// <param name="menuItem">IMenuItem</param>
        /// <param name="index">Int position</param>
        void AddItem(IMenuItem menuItem, int index);

        /// <summary>
        /// Insert or add to end menu command to submenu.
        /// </summary>
        /// <param name="menuItem">IMenuItem</param>
        /// <param name="parentIndex">Int submenu position</param>
        /// <param name="index">Int position</param>
        void AddItem(IMenuItem menuItem, int parentIndex, int index);

        /// <summary>
        /// Insert or add to end menu command to submenu.
        /// </summary>
        /// <param name="parentItem">IMenuItem root item</param>
        /// <param name="menuItem">IMenuItem</param>
        /// <param name="index">Int position</param>
        void AddItem(IMenuItem parentItem, IMenuItem menuItem, int index);

        /// <summary>
        /// Remove menu item.
        /// </summary>
        /// <param name="menuItem">IMenuItem command</param>
        void RemoveItem(IMenuItem menuItem);

        /// <summary>
        /// Get menu item IMenuItem.
        /// </summary>
        /// <param name="index">Int position</param>
        /// <returns>IMenuItem item</returns>
        IMenuItem this[int index] { get; set; }
    }
}
