/*
 * Menu with a header and indexed items that can be inserted at a position or removed.
 */
using Calsarix.Library;

namespace Calsarix.Contracts
{
    public interface IMenu
    {
        int Count { get; }

        string Header { get; set; }

        void AddItem(IMenuItem menuItem, int index);

        void RemoveItem(IMenuItem menuItem);

        IMenuItem this[int index] { get; set; }
    }
}
