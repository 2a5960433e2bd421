/*
 * Main window contract for reading and setting full-screen mode, or turning it on and off
 * explicitly.
 */
namespace Calsarix.Contracts
{
    public interface IMainWindow
    {
        bool IsFullScreen { get; set; }

        void TurnOffFullScreen();

        void TurnOnFullScreen();
    }
}
