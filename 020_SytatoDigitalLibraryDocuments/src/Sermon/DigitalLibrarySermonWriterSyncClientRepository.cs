#nullable enable

using Lorvinix.SermonWriterApi.Client.Sync;
using Lorvinix.SermonWriterApi.Client.Sync.Dtos;
using System;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
    /// <summary> Repository implementing additional functionality that the DigitalLibrary sermon sync client needs </summary>
	internal abstract class DigitalLibrarySermonWriterSyncClientRepository : SermonWriterSyncClientRepository
	{
		/// <summary>
		/// Ids of documents whose exports are absent locally; an empty collection skips the service
		/// request.
		/// </summary>
		public abstract ReadOnlyCollection<Guid> GetDocumentsWithMissingExports();
		/// <summary>
		/// Receives the exports fetched for those ids so the repository can store them.
		/// </summary>
		public abstract void SetMissingExports(ReadOnlyCollection<DocumentExportsWithoutExtrasDto> missingExports);
	}
}
