using System;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// Implements notes using a SQLite database.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>, IFacilitySyncClientRepository2<SyncItemDto>, IFacilitySyncClientRepository<SyncItemDto>, INotesCommonRepository, IDisposable
	{
	}
}
