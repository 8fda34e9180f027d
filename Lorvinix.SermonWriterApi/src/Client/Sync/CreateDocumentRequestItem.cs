using System;

namespace Lorvinix.SermonWriterApi.Client.Sync
{
	/// <summary>
	/// A local document that the server is to create: its row id in the store and its external id.
	/// </summary>
	public sealed class CreateDocumentRequestItem
	{
		public CreateDocumentRequestItem(long internalId, Guid externalId)
		{
			InternalId = internalId;
			ExternalId = externalId;
		}

		public long InternalId { get; }

		public Guid ExternalId { get; }
	}
}
