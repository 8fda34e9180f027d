// This namespace holds nothing the tree uses: it has one internal placeholder type only because a using
// directive of 021's BiblicalThingsSection names it, and a using directive of an empty namespace does not compile.

namespace Sytato.Utility.ViewModels.Validation
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}
