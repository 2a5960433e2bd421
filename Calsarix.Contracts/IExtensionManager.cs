/*
 * Holds a settable list of extensions and initializes or unloads them as a group.
 */
using System.Collections.Generic;

namespace Calsarix.Contracts
{
    public interface IExtensionManager
    {
        List<IExtension> Extensions { get; set; }
        
        void InitializeExtensions();

        void UnloadExtensions();
    }
}
