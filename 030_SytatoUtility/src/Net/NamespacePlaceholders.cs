// These namespaces hold nothing the tree uses: each has one internal placeholder type only because
// 042's using directives name the namespace (CustomDictionaryDocumentClient, CustomDictionarySyncClient
// and three of its Dtos), and a using directive of an empty namespace does not compile.

namespace Sytato.Utility.Json.Linq
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sytato.Utility.Net.Http
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sytato.Utility.Net.Json.Http
{
	internal static class NamespacePlaceholder
	{
	}
}
