/*
 * Lifecycle shared by services: initialize, unload, and report initialization state.
 */
namespace Calsarix.Contracts
{
    public interface IService
    {
        bool IsInitialized { get; }

        void InitializeService();

        void UnloadService();
    }
}
