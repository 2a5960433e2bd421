namespace Calsarix.Library.Contracts
{
	/// <summary>
	/// Provides functionality to display dialogs to the user.
	/// </summary>
	public interface IDialogService : IService
	{
		/// <summary>
		/// Displays an error message to the user.
		/// </summary>
		/// <param name="text">The message to be displayed to the user.</param>
		void ShowErrorDialog(string text);
	}
}
