/*
 * Kinds of status bar items: text, icon, both, or a progress bar.
 */
namespace Calsarix.Contracts
{
    public enum StatusBarItemType
    {
        Text,
        
        Icon,
        
        TextAndIcon,

        ProgressBar
    }
}
