using System.Threading.Tasks;

namespace Lorvinix.Mobile.ViewModels
{
	/// <summary>
	/// Shows messages to the user; each platform registers its implementation.
	/// </summary>
	public interface IUserInteraction
	{
		/// <summary>
		/// Completes when the user has dismissed the alert.
		/// </summary>
		Task AlertAsync(string message, string title, string okButton);
	}

	/// <summary>
	/// Application-level services that each platform registers.
	/// </summary>
	public interface IApplicationUtilityService
	{
		void RestartApp();
	}
}
