namespace Calsarix.Library.Contracts
{
    /// <summary>
    /// Represents status bar, which contains items IStatusBarItem.
    /// </summary>
    public interface IStatusBar
    {
        /// <summary>
        /// Gets count of items in status bar.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Insert a item to bar to choosen position.
        /// </summary>
        /// <param name="position">Position in bar</param>
        /// <param name="item">Specified item</param>
        void InsertItem(int position, IStatusBarItem item);

        /// <summary>
        /// Remove item from bar
        /// </summary>
        /// <param name="item">Conctrete item</param>
        void RemoveItem(IStatusBarItem item);

        /// <summary>
        /// Remove item from bar on choosen position
        /// </summary>
        /// <param name="position">Position in bar</param>
        void RemoveItemAt(int position);

        /// <summary>
        /// Remove all items from bar.
        /// </summary>
        void Clear();
    }
}
