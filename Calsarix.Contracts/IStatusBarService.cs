/*
 * Creates a status bar item of the given type at a position.
 */
using System;

namespace Calsarix.Contracts
{
    public interface IStatusBarService : IService
    {
        IStatusBarItem RegisterItem(StatusBarItemType type, Int32 position);
    }
}
