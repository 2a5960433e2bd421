/*
 * A string-valued tag that sets only its key, so Value stays null.
 */
namespace Calsarix.Osm
{
   /// <remarks/>
   class TextTag : Tag<string>
   {
      public TextTag(string key)
      {
         this.Key = key;
      }
   }
}
