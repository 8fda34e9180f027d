// These namespaces hold nothing the tree uses: each has one internal placeholder type only because
// using directives of 021's sections name the namespace (ResourceLink, ResourceLinkCollection,
// ReverseInterlinearReference, TranslationSectionUtility, HandoutImageUtility), and a using directive
// of an empty namespace does not compile.

namespace Sytato.Utility.Windows.Globalization
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

namespace Sytato.Utility.Windows.Commands
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

namespace Sytato.Utility.Windows.DPI
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}
