/*
 * Holds every IExtension the composition container supplies and starts or stops all of them in
 * list order. AllowRecomposition lets the container replace the list when the set of available
 * extensions changes.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Calsarix.Contracts;

namespace Calsarix.Core
{
    [Export(typeof(IExtensionManager))]
    class ExtensionManager : IExtensionManager
    {
        [ImportMany(typeof(IExtension), AllowRecomposition = true)]
        public List<IExtension> Extensions { get; set; }

        public void InitializeExtensions()
        {
            // Extensions is null until the container sets it, so calling this before composition
            // throws.
            foreach (IExtension extension in this.Extensions)
            {
                extension.Initialize();
            }
        }

        public void UnloadExtensions()
        {
            foreach (IExtension extension in this.Extensions)
            {
                extension.Unload();
            }
        }
    }
}
