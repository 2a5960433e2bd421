/*
 * Serializable data-contract form of a map element, carrying its id, type, info and comment across
 * service calls as an IMapElement.
 */
using System;
using System.Runtime.Serialization;
using Calsarix.Library;
using Calsarix.Library.Navigation;

namespace Calsarix.Contracts.Communication
{
    [DataContract]
    public class MapElement : IMapElement
    {
        [DataMember]
        public virtual int Id { get; set; }

        [DataMember]
        public virtual string Comment { get; set; }

        [DataMember]
        public virtual MapElementType Type { get; set; }

        [DataMember]
        public virtual string Info { get; set; }
    }
}
