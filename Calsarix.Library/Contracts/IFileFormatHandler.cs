/*
 * Describes a file format: name, extensions, assignable Open(string) and Close delegates,
 * currently open file, map-format flag.
 */
namespace Calsarix.Library.Contracts
{
    using System;

    public interface IFileFormatHandler
    {
        string FormatName { get; set; }
        
        string[] FormatExtensions { get; set; }

        string CurrentlyOpen { get; set; }

        Action<string> Open { get; set; }

        Action Close { get; set; }

        bool IsMapFormat { get; set; }
    }
}
