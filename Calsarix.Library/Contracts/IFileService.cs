namespace Calsarix.Library.Contracts
{
    /// <summary>
    /// Provies high-level file-related operations.
    /// </summary>
    public interface IFileService : IService
    {
        /// <summary>
        /// Closes all currently open files.
        /// </summary>
        void CloseAll();
    }
}
