/*
 * An IOException subtype that carries only a message, so any handler catching IOException also
 * catches it.
 */
namespace Calsarix.Library
{
    public class FileFormatException : System.IO.IOException
    {
        public FileFormatException(string message)
            : base(message)
        {
        }
    }
}
