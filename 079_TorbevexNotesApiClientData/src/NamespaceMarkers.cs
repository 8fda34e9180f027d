// Namespaces that the repository imports (in `using` lines) but takes no type from: each holds one internal marker so
// that those lines resolve.
namespace Torbevex.NotesApi.ClientData.DataTransferObjects
{
	internal static class NamespaceMarker
	{
	}
}

namespace Torbevex.NotesApi.ClientData.DataTransferObjects.SyncStateData
{
	internal static class NamespaceMarker
	{
	}
}

namespace Torbevex.NotesApi.ClientData.Json
{
	internal static class NamespaceMarker
	{
	}
}

namespace Torbevex.NotesApi.ClientData.SchemaManager
{
	internal static class NamespaceMarker
	{
	}
}

namespace Sytato.Utility.Comparers
{
	internal static class NamespaceMarker
	{
	}
}
