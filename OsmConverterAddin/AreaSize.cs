/*
 * Sorts a way's pixel bounds: Small is indexed directly, Large is traced.
 */
namespace Calsarix.Osm
{
    public enum AreaSize : int
    {
        Small, Large
    }
}
