using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// An interface for an application family provider.
	/// </summary>
	public interface IApplicationFamilyProvider
	{
		/// <summary>
		/// Implementations expose both the family value and its display name.
		/// </summary>
		ApplicationFamily ApplicationFamily { get; }
		string ApplicationFamilyName { get; }
	}
}
