using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	[ObjectiveCVisible]
	public sealed class LorvinixRefUri
	{
		/// <summary>
		/// Scheme name only, without the trailing colon.
		/// </summary>
		public static readonly string Scheme = "logosref";
	}
}
