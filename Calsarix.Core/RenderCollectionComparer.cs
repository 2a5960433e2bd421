/*
 * Orders render entries by layer key alone, ascending; List.Sort is unstable, so entries with
 * equal keys may change order.
 */
namespace Calsarix.Core
{
    using System.Collections.Generic;

    internal class RenderCollectionComparer : IComparer<KeyValuePair<short, RenderPair>>
    {
        public int Compare(KeyValuePair<short, RenderPair> x, KeyValuePair<short, RenderPair> y)
        {
            return x.Key.CompareTo(y.Key);
        }
    }
}
