/*
 * Keeps a flag, read through IsInitialized, that InitializeService sets to true and UnloadService
 * leaves unchanged.
 */
namespace Calsarix.BackEnd.Services
{
    partial class DatabaseService
    {
        private bool isInitialized = false;

        public bool IsInitialized
        {
            get { return isInitialized; }
        }

        public void InitializeService()
        {
            isInitialized = true;
        }

        public void UnloadService()
        {
        }
    }
}
