namespace Calsarix.Library.Contracts
{
    /// <summary>
    /// Representation of an item in the status bar.
    /// </summary>
    public interface IStatusBarItem
    {
        /// <summary>
        /// Gets unique identifier of item.
        /// </summary>
        int ID { get; }

        /// <summary>
        /// Gets or sets command to menu item.
        /// </summary>
        IMenuCommand Command { get; set; }

        /// <summary>
        /// Gets or sets text to item.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets position of item.
        /// </summary>
        int Position { get; set; }

        /// <summary>
        /// Gets type of item.
        /// </summary>
        StatusBarItemType Type { get; }
    }
}
