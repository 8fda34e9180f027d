/*
 * Holds the error message used when the bait portable assembly is loaded.
 */
namespace Sytato.SearchEngine.PortableFacade
{
	internal static class PCL
	{
		public static string BaitWithNoSwitchExceptionString =
			"Bait Sytato.SearchEngine PCL was loaded rather than platform-specific version.";
	}
}
