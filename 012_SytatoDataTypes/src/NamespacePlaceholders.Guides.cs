// These namespaces hold nothing the tree uses: each has one internal placeholder type only because
// using directives of 021's sections name the namespace (the TopicsSection* models, BiblicalPlacesSection,
// ImportantWordsSection), and a using directive of an empty namespace does not compile.

namespace Sytato.DataTypes.Collections
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

namespace Sytato.DataTypes.Refs
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

namespace Sytato.DataTypes.Places
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}

namespace Sytato.DataTypes.Classification
{
	internal static class GuidesNamespacePlaceholder
	{
	}
}
