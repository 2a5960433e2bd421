namespace Calsarix.Library.Contracts
{
    /// <summary>
    /// Type of item in the status bar.
    /// </summary>
    public enum StatusBarItemType
    {
        /// <summary>
        /// Text item.
        /// </summary>
        Text,

        /// <summary>
        /// Icon item.
        /// </summary>
        Icon,

        /// <summary>
        /// TextAndIcon item.
        /// </summary>
        TextAndIcon,

        /// <summary>
        /// ProgressBar item.
        /// </summary>
        ProgressBar,
    }
}
