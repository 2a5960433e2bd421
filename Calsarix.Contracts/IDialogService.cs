/*
 * Service for showing error messages and open/save file dialogs. Each dialog method returns a bool
 * and outputs the chosen file name and filter index.
 */
namespace Calsarix.Contracts
{
    public interface IDialogService : IService
    {
        void ShowErrorDialog(string text);

        void ShowErrorDialog(string title, string text);

        bool OpenFileDialog(string filter, out string fileName, out int filterIndex);

        bool SaveFileDialog(string filter, out string fileName, out int filterIndex);
    }
}
