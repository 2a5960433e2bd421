using System.Collections.Generic;
using Calsarix.Library.Plugins;

namespace Calsarix.Contracts
{
    public interface IExtensionManager
    {
        List<IExtension> Extensions { get; set; }
        
        void InitializeExtensions();

        void UnloadExtensions();
    }
}
