/*
 * Menu command contract adding Header, IsEnabled, RegistreBefore and RegistreAfter to ICommand.
 */
namespace Calsarix.Library.Contracts
{
    public interface IMenuCommand : ICommand
    {
        string Header { get; set; }

        bool IsEnabled { get; set; }

        string RegistreBefore { get; set; }

        string RegistreAfter { get; set; }
    }
}
