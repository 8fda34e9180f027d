// Lorvinix.Sync.V2 and Lorvinix.Sync.V3.ItemCache hold nothing the tree uses: CustomDictionarySyncClient's
// using directives name them, and a using directive of an empty namespace does not compile, so each
// has one internal placeholder type here.

namespace Lorvinix.Sync.V2
{
	internal static class NamespacePlaceholder
	{
	}
}

namespace Lorvinix.Sync.V3.ItemCache
{
	internal static class NamespacePlaceholder
	{
	}
}
