using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace Calsarix.Library
{
    public static class XmlReaderExtension
    {
        /// <summary>
        /// This is lazy: the reader moves only as the caller enumerates, and enumeration ends when
        /// no further match follows.
        /// </summary>
        public static IEnumerable<XElement> StreamElements(this XmlReader reader, string matchName)
        {
            // ReadFrom leaves the reader on the node after the element, which may be the next match
            while ((reader.NodeType == XmlNodeType.Element && reader.Name == matchName) || reader.ReadToFollowing(matchName))
            {
                yield return (XElement)XNode.ReadFrom(reader);
            }
        }
    }
}
