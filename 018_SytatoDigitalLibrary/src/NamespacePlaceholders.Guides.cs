// These namespaces hold nothing the tree uses: each has one internal placeholder type only because
// using directives of 021's sections name the namespace (ResourceLink, ResourceLinkCollection,
// ReverseInterlinearReference, the TopicsSection* models, HandoutSection, HandoutImageUtility), and a
// using directive of an empty namespace does not compile.

namespace Sytato.DigitalLibrary.Clump
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.Text
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.Search
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.Catalog
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

namespace Sytato.DigitalLibrary.Exceptions
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}
