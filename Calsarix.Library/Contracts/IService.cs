namespace Calsarix.Library.Contracts
{
    /// <summary>
    /// Represents a service component.
    /// </summary>
    public interface IService
    {
        /// <summary>
        /// Gets whether the service is initialized.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Initializes the service.
        /// </summary>
        void InitializeService();

        /// <summary>
        /// Performs clean-up when the service is unloaded
        /// at the end of the application lifecycle.
        /// </summary>
        void UnloadService();
    }
}
