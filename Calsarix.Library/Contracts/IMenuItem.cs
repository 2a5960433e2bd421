namespace Calsarix.Library.Contracts
{
    /// <summary>
    /// Common menu item with IMenuCommand
    /// </summary>
    public interface IMenuItem
    {
        /// <summary>
        /// Each menu item wraps one IMenuCommand, and the setter lets the command be swapped.
        /// </summary>
        IMenuCommand Command { get; set; }
    }
}
