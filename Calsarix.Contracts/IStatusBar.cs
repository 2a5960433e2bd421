/*
 * Status bar holding items that can be inserted, removed by reference or by position, or cleared.
 */
using System;

namespace Calsarix.Contracts
{
    public interface IStatusBar
    {
        Int32 Count { get; }

        void InsertItem(Int32 position, IStatusBarItem item);

        void RemoveItem(IStatusBarItem item);

        void RemoveItemAt(Int32 position);

        void Clear();
    }
}
