/*
 * Binds a tag key to its array of TagValue entries through the Tag base.
 */
namespace Calsarix.Osm
{
    class EnumTag : Tag<TagValue[]>
    {
        public EnumTag(string key, TagValue[] values) : base(key, values) { }
    }
}
