namespace Calsarix.Library.Contracts
{
	/// <summary>
	/// Represents a plugin which provides additional functionality to the host application.
	/// </summary>
	public interface IExtension
	{
		/// <summary>
		/// Initializes the extension (e.g. registers a service).
		/// </summary>
		void Initialize();

		/// <summary>
		/// Performs clean-up when the extension is unloaded
		/// at the end of the application lifecycle.
		/// </summary>
		void Unload();
	}
}
