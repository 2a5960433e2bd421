namespace Calsarix.Library.Contracts
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a service which manages an application's extensions.
    /// </summary>
    public interface IExtensionManager
    {
        /// <summary>
        /// The list that InitializeExtensions and UnloadExtensions work through. The setter allows
        /// replacing the whole list at once.
        /// </summary>
        List<IExtension> Extensions { get; set; }
        
        /// <summary>
        /// Initializes the extensions.
        /// </summary>
        void InitializeExtensions();

        /// <summary>
        /// Unloads the extensions (e.g. stops timers and unregisters from events).
        /// </summary>
        void UnloadExtensions();
    }
}
