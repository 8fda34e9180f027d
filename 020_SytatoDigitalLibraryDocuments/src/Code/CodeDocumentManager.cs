/*
 * Connects code documents to the shared sync machinery. It creates CodeDocument objects, builds a
 * JSON sync service for CodeDocumentSyncItem, and supplies a repository that moves items between
 * that service and a database table. The repository stores the item's code lines as one text
 * column joined with "\r\n" and splits them again on read, so the line list survives a round trip.
 * Items are looked up and updated by DocumentId, with the sync item id used unchanged as that key.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Lorvinix.Documents.Contracts.CodeDocs;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.WebService;

namespace Sytato.DigitalLibrary.Documents.Code
{
	public sealed class CodeDocumentManager : DocumentKindManagerNewSyncBase
	{
		public CodeDocumentManager(DocumentManager documentManager)
			: base(CodeDocument.DocumentKind, documentManager)
		{
		}

		public override Document CreateDocument(DocumentInfo info)
		{
			return new CodeDocument(info);
		}

		protected override ISyncClientRepository CreateSyncClientRepository()
		{
			return new OurSyncClientRepository(this);
		}

		/// <summary>
		/// The endpoint is looked up by the "CodeDocumentsSyncUri" key, with "docs/sync" also
		/// handed to the provider, and the item type fixes the JSON payload as
		/// CodeDocumentSyncItem.
		/// </summary>
		protected override ISyncService CreateSyncService(string clientId, WebServiceRequestSettings requestSettings, IServiceEndpointProvider serviceEndpointProvider)
		{
			var uri = serviceEndpointProvider.GetUri("CodeDocumentsSyncUri", "docs/sync");
			var service = new JsonSyncService<CodeDocumentSyncItem>(uri, clientId, requestSettings, null);
			// The check is ordinal, so it is case-sensitive: "internal.example" turns indenting
			// on, while "Internal.example" or "api.internal.example" leave it off.
			if (uri.Host.StartsWith("internal.", StringComparison.Ordinal))
			{
				service.IndentsJson = true;
			}

			return service;
		}

		/// <summary>
		/// This name is returned to the base class for user events raised by this kind.
		/// </summary>
		protected override string GetUserEventName()
		{
			return "CodeDocs";
		}

		private sealed class OurSyncClientRepository : DocumentKindManagerNewSyncClientRepositoryBase<CodeDocumentSyncItem>
		{
			/// <summary>
			/// The identity lambda means a sync item id and the DocumentId column hold the same
			/// string, with no conversion either way.
			/// </summary>
			public OurSyncClientRepository(CodeDocumentManager manager)
				: base(manager, itemId => itemId)
			{
			}

			protected override string GetTitle(CodeDocumentSyncItem item)
			{
				return item.Title;
			}

			/// <summary>
			/// This returns a new empty read-only collection on every call, whatever the item
			/// holds.
			/// </summary>
			protected override ReadOnlyCollection<DataTypeReference> GetReferences(CodeDocumentSyncItem item)
			{
				// This document type has no references.
				return ListUtility.CreateReadOnlyCollection<DataTypeReference>();
			}

			protected override CodeDocumentSyncItem ReadItem(String itemId)
			{
				// Only the first row matching DocumentId is read; if more than one row matched,
				// the rest would be ignored.
				using (var reader = Connector.ExecuteReader(
					FormatWithTableName(@"select Title, Content, SyncRevision, IsDeleted, SyncDate from {0} where DocumentId = @DocumentId"),
					"DocumentId", itemId))
				{
					if (reader.Read())
					{
						string title, content;
						long? syncRevision;
						int isDeleted;
						string syncDate;
						// The out arguments are filled by position, so their order must match the
						// column order in the select: Title, Content, SyncRevision, IsDeleted,
						// SyncDate.
						DataReaderUtility.GetValues(reader, out title, out content, out syncRevision, out isDeleted, out syncDate);
						// Null content becomes "" and splits to one empty line.
						// StringSplitOptions.None keeps empty entries, so "a\r\n\r\nb" gives ["a",
						// "", "b"]. A lone "\n" is not a separator and stays inside its line.
						return new CodeDocumentSyncItem
						{
							Id = itemId,
							Title = title,
							Code = (content ?? "").Split(new[] { "\r\n" }, StringSplitOptions.None).AsReadOnly(),
							RevisionNumber = syncRevision,
							IsDeleted = isDeleted == 1,
							ModifiedDate = DateTimeOffsetUtility.ParseIso8601(syncDate),
						};
					}
				}

				// A null result means no row exists for this id.
				return null;
			}

			protected override void UpdateItemCore(CodeDocumentSyncItem item, SyncClientItemState itemState)
			{
				// ModifiedDate is required because its value is written to SyncDate as ISO 8601
				// and read back from that column by ReadItem.
				Verify.IsTrue(item.ModifiedDate.HasValue);
				// Code is joined with "\r\n", the same separator ReadItem splits on: ["a", "",
				// "b"] is stored as "a\r\n\r\nb" and reads back as the same three lines. SyncState
				// holds the enum's integer value.
				var count = Connector.ExecuteNonQuery(FormatWithTableName(@"
						update {0} set Title = @Title, Content = @Content, SyncRevision = @SyncRevision, IsDeleted = @IsDeleted, SyncDate = @SyncDate, SyncState = @SyncState
						where DocumentId = @DocumentId;"),
					"Title", item.Title,
					"Content", StringUtility.Join(item.Code, "\r\n"),
					"SyncRevision", item.RevisionNumber,
					"IsDeleted", (item.IsDeleted ? 1 : 0),
					"SyncDate", DateTimeOffsetUtility.ToIso8601(item.ModifiedDate.Value),
					"SyncState", (int)itemState,
					"DocumentId", item.Id);
				// A count other than one means the DocumentId matched no row, or more than one, so
				// the update is reported as a failure.
				if (count != 1)
					throw new InvalidOperationException("Unable to set item content.");
			}

			protected override bool SupportsPatchingCore()
			{
				return true;
			}
		}
	}
}
