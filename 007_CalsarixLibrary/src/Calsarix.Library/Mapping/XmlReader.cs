using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace Calsarix.Library
{
    public static class XmlReaderExtension
    {
        public static IEnumerable<XElement> StreamElements(this XmlReader reader, string matchName)
        {
            while (reader.ReadToFollowing(matchName))
            {
                yield return (XElement)XNode.ReadFrom(reader);
            }
        }
    }
}
