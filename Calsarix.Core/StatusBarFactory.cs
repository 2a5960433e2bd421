/*
 * Creates status bar items and gives each one a non-negative id drawn from a single shared Random
 * instance.
 */
using System;
using Calsarix.Contracts;
using Calsarix.Core.Controls;

namespace Calsarix.Core
{
    static class StatusBarFactory
    {
        static Random random = new Random();

        public static IStatusBarItem CreateItem(StatusBarItemType itemType)
        {
            int id = random.Next();
            IStatusBarItem statusBarItem = new StatusBarItem(id, itemType);
            
            return statusBarItem;
        }
    }
}
