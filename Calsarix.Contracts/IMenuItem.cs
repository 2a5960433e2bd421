/*
 * Menu item tree node that holds a command and an indexed, editable list of child items.
 */
using System;

namespace Calsarix.Contracts
{
    public interface IMenuItem
    {
        Int32 ItemCount { get; }

        IMenuCommand Command { get; set; }

        IMenuItem this[Int32 index] { get; }

        void AddItem(IMenuItem item, Int32 index);

        void RemoveItem(IMenuItem item);
    }
}
