// Namespaces of the sync library that callers import (in `using` lines) but take no type from: each
// holds one internal marker so that those lines resolve.
namespace Lorvinix.Sync.V2
{
	internal static class NamespaceMarker
	{
	}
}

namespace Lorvinix.Sync.V3.ItemCache
{
	internal static class NamespaceMarker
	{
	}
}

namespace Lorvinix.Sync.V3.Normalize
{
	internal static class NamespaceMarker
	{
	}
}

namespace Lorvinix.Sync.Json
{
	internal static class NamespaceMarker
	{
	}
}

namespace Lorvinix.Sync.Mismatch
{
	internal static class NamespaceMarker
	{
	}
}

namespace Lorvinix.Sync.ComponentModel
{
	internal static class NamespaceMarker
	{
	}
}
