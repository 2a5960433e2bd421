/*
 * Status bar entry with a fixed id and type, and editable text, position and command.
 */
using System;

namespace Calsarix.Contracts
{
    public interface IStatusBarItem
    {
        Int32 ID { get; }

        IMenuCommand Command { get; set; }

        String Text { get; set; }

        Int32 Position { get; set; }

        StatusBarItemType Type { get; }
    }
}
