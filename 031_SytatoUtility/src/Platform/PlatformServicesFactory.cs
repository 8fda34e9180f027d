/*
 * Create builds a new MobilePlatformServices instance on every call.
 */
using Android.Runtime;

namespace Sytato.Utility.Platform
{
	[Preserve(AllMembers = true)]
	static class PlatformServicesFactory
	{
		public static PlatformServices Create()
		{
			return new MobilePlatformServices();
		}
	}
}
