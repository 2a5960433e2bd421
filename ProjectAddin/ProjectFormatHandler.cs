/*
 * Registers the .lpr extension as a file format named Calsarix Project. Its Open and Close actions
 * are imported by contract name from ProjectExtension's exported OpenProject and CloseProject.
 */
using Calsarix.Contracts;
using System;
using System.ComponentModel.Composition;

namespace Calsarix.Project
{
    [Export(typeof(IFileFormatHandler))]
    public class ProjectFormatHandler : IFileFormatHandler
    {
        public const string DefaultFormatName = "Calsarix Project";
        public const string DefaultExtension = ".lpr";



        public string FormatName { get; set; }
        public string[] FormatExtensions { get; set; }
        public string CurrentlyOpened { get; set; }
        public bool IsMapFormat { get; set; }

        [Import("OpenProjectHandler", typeof(Action<string>))]
        public Action<string> Open { get; set; }

        [Import("CloseProjectHandler", typeof(Action))]
        public Action Close { get; set; }

        public ProjectFormatHandler()
        {
            FormatName = DefaultFormatName;

            FormatExtensions = new string[]
            {
                DefaultExtension
            };

            // The project file is not itself a map; OpenProject opens its map file separately.
            IsMapFormat = false;
        }
    }
}
