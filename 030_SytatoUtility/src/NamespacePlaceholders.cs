// These namespaces hold nothing the tree uses: each has one internal placeholder type only because
// using directives name the namespace (043's document contracts), and a using directive of an empty
// namespace does not compile. Collections is in Net/NamespacePlaceholders.cs.

namespace Sytato.Utility.Web
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sytato.Utility.Preferences.Json
{
	internal static class NamespacePlaceholder
	{
	}
}
