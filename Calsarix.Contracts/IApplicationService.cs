/*
 * Application-level service exposing the main window, full-screen state, root path and shutdown.
 */
namespace Calsarix.Contracts
{
    public interface IApplicationService : IService
    {
        IMainWindow MainWindow { get; }

        void Shutdown();

        bool IsFullScreen { get; set; }

        string ApplicationRoot { get; }
    }
}
