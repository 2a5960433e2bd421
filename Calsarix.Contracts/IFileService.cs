/*
 * Opens files by path and format or through a dialog, and closes all of them.
 */
namespace Calsarix.Contracts
{
    public interface IFileService : IService
    {
        void OpenFile(string filePath, string format);

        void OpenFileWithDialog();

        void CloseAll();
    }
}
