/*
 * Reports, through two checks, whether the sermon builder and sermon document features are
 * unlocked.
 */
namespace Torbevex.ReaderApp.Core
{
	public interface IPlatformLicenseManager
	{
		bool IsSermonBuilderUnlocked();
		bool IsSermonDocumentUnlocked();
	}
}
