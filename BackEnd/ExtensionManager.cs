/*
 * Collects every exported extension through composition and runs their Initialize or Unload
 * methods in list order. Recomposition may replace the list when the catalogs change.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Calsarix.Contracts;

namespace Calsarix.BackEnd
{
    [Export(typeof(IExtensionManager))]
    public class ExtensionManager : IExtensionManager
    {
        [ImportMany(typeof(IExtension), AllowRecomposition=true)]
        public List<IExtension> Extensions { get; set; }


        /// <summary>
        /// An exception from one extension stops the loop, leaving the extensions after it
        /// uninitialized.
        /// </summary>
        public void InitializeExtensions()
        {
            foreach (IExtension extension in Extensions)
            {
                extension.Initialize();
            }
        }

        public void UnloadExtensions()
        {
            foreach (IExtension extension in Extensions)
            {
                extension.Unload();
            }
        }
    }
}
