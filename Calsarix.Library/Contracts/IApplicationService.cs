namespace Calsarix.Library.Contracts
{
    /// <summary>
    /// Represents a service that provides general functionality that used across the whole application.
    /// </summary>
    public interface IApplicationService : IService
    {
        /// <summary>
        /// Gets the main window.
        /// </summary>
        /// <value>The main window.</value>
        object MainWindow { get; }

        /// <summary>
        /// Shutdowns the application.
        /// </summary>
        void Shutdown();
    }
}
