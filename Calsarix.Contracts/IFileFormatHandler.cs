/*
 * Describes one file format: its name, extensions, currently opened path, whether it is a map
 * format, and its Open and Close delegates.
 */
using System;
using Calsarix.Library;

namespace Calsarix.Contracts
{
    public interface IFileFormatHandler 
    {
        string FormatName { get; set; }

        string[] FormatExtensions { get; set; }

        string CurrentlyOpened { get; set; }

        Action<string> Open { get; set; }

        Action Close { get; set; }

        bool IsMapFormat { get; set; }
    }
}
