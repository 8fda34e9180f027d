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
