namespace Calsarix.Osm
{
   /// <summary>
   /// Being a struct, copies share the Value reference but not later Key changes; a byte Value is
   /// boxed. A default Attribute has key 0 and null Value.
   /// </summary>
   public struct Attribute
   {
      private byte attributeKey;
      private object attributeValue;

      /// <summary>
      /// Key (name) of attribute.
      /// </summary>
      public byte Key
      {
         get {
            return this.attributeKey;
         }
         set {
            this.attributeKey = value;
         }
      }

      /// <summary>
      /// Value of attribute. Can be a string (KeyAttribute) or byte (Route, Place and etc.)
      /// </summary>
      public object Value
      {
         get {
            return this.attributeValue;
         }
         set {
            this.attributeValue = value;
         }
      }

      public Attribute(byte key, object value)
      {
         this.attributeKey = key;
         this.attributeValue = value;
      }

      public override string ToString()
      {
         // Formatting is left to MapFeatures, which gets both key and value.
         return MapFeatures.ConvertToString(this.Key, this.Value);
      }
   }
}
