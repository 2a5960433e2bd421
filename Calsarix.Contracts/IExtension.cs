/*
 * Plug-in contract with an Initialize step and a matching Unload.
 */
namespace Calsarix.Contracts
{
    public interface IExtension
    {
        void Initialize();

        void Unload();
    }
}
