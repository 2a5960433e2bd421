/*
 * Pairs a string key with a value of type T for derived tag classes.
 */
namespace Calsarix.Osm
{
/// <remarks/>
abstract class Tag<T>
{
   public string Key
   {
      get { return this.key; }
      set { this.key = value; }
   }
   public T Value
   {
      get { return this.value; }
      set { this.value = value; }
   }

   private string key;
   private T value;

   /// <summary>
   /// Leaves Key null and Value at the default of T.
   /// </summary>
   public Tag()
   {
   }

   public Tag(string key, T value)
   {
      this.Key = key;
      this.Value = value;
   }
}
}
