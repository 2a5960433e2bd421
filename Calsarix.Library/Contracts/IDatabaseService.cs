/*
 * Storage contract: string options set and read by key, plus IRecentFile entries added one at a
 * time and read as a list, by count or by file name.
 */
namespace Calsarix.Library.Contracts
{
	using System.Collections.Generic;
	
    /// <summary>
    /// Represents a service that provides data storage.
    /// </summary>
    public interface IDatabaseService : IService
    {
        void AddOption(string key, string value);

        void AddRecentFile(IRecentFile file);

        string GetOption(string key);

        List<IRecentFile> GetRecentFiles();

        List<IRecentFile> GetRecentFiles(int numberOfRecent);

        IRecentFile GetRecentFile(string fileName);
    }
}
