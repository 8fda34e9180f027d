// These namespaces hold nothing the tree uses: each has one internal placeholder type only because
// using directives name the namespace (021's GuideKey), and a using directive of an empty namespace
// does not compile.

namespace Sytato.Utility.Diagnostics
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

namespace Sytato.Utility.NativeInterop
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

namespace Sytato.Utility.Parsing
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

// Named by using directives of 021's sections (ResourceLink, ReverseInterlinearReference, the migration data,
// PreachingResourcesSection, BiblicalThingsSection, HandoutImageUtility), which use no type of them.

namespace Sytato.Utility.Xml
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

namespace Sytato.Utility.Resources
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

namespace Sytato.Utility.MetadataModels.PropertyModels
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

namespace Sytato.Utility.ThreadSafe
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

namespace Sytato.Utility.ICU.Utility
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}
