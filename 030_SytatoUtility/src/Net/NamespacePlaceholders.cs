// These namespaces hold nothing the tree uses: each has one internal placeholder type only because
// using directives name the namespace (042's CustomDictionaryDocumentClient, CustomDictionarySyncClient
// and three of its Dtos; Collections and IO also in 012-025, 033, 035, 043, 068), and a using
// directive of an empty namespace does not compile.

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

namespace Sytato.Utility.Collections
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Sytato.Utility.IO
{
	internal static class NamespacePlaceholder
	{
	}
}
