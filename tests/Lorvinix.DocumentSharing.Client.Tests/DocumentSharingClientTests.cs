/*
 * Runs DocumentSharingClient against a DocumentSharingHandler on a ServiceHost, with a new host,
 * handler and client for each test. Two documents are seeded, but the tests act only on m_id; the
 * second one exists so that listing shows a total above the page size. One test takes a document
 * through collaboration, renaming, publication groups, deletion and undeletion. Another polls a
 * duplicate operation that first answers Accepted. A third replaces the document's metadata
 * through a change set and checks that an unknown kind is refused.
 */
using System;
using System.Linq;
using System.Threading;
using Lorvinix.DocumentSharing.Client;
using Lorvinix.DocumentSharing.Client.Dtos;
using Lorvinix.DocumentSharing.Contracts;
using ServiceStandIns;
using Sytato.Utility;
using Xunit;

namespace Lorvinix.DocumentSharing.Client.Tests
{
	public sealed class DocumentSharingClientTests : IDisposable
	{
		public DocumentSharingClientTests()
		{
			// Field initializers run before this body, so m_host, m_service and m_id already exist
			// here; null leaves the client on its default settings.
			m_client = new DocumentSharingClient(m_host.Register("documentsharing", m_service), null);
			m_service.AddDocument(m_id, "Sermon");
			m_service.AddDocument(Guid.NewGuid(), "Other");
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public void SharesListsAndDeletesDocuments()
		{
			// A limit of 1 caps the page at one document, while TotalCount still counts both
			// seeded documents.
			ListDocumentsResultDto list = m_client.ListDocuments(limit: 1).Ok;
			Assert.Equal(2, list.TotalCount);
			Assert.Single(list.Documents);

			Assert.True(m_client.StartCollaboration(m_id, 1, "g1").NoContent);
			// Starting the same collaboration again with revision 1 answers Conflict instead of
			// NoContent.
			Assert.True(m_client.StartCollaboration(m_id, 1, "g1").Conflict);
			Assert.True(m_client.Rename(m_id, 2, "Easter").NoContent);
			Assert.Equal(new[] { "g2", "g3" }, m_client.UpdatePublication(m_id, new[] { "g2", "g3" }).Ok.Groups.Select(x => x.GroupId));
			Assert.True(m_client.RemovePublicationGroups(m_id, new[] { "g3" }).NoContent);
			// The Copy action lists g2, the publication group left after g3 is removed, before g1,
			// the collaboration group.
			Assert.Equal(new[] { "g2", "g1" }, m_client.GetGroupsForDocumentAction(m_id, DocumentActionDto.Copy, 0, 10).Ok.Groups.Select(x => x.GroupId));

			DocumentDto document = m_client.GetDocument(m_id).Ok;
			// The revision numbers follow the successful changes: starting collaboration at 1,
			// renaming at 2, then the publication update and the group removal, which leave the
			// document at 5.
			Assert.Equal(new object[] { "Easter", 5L, "g1", "g2" }, new object[] { document.Title, document.RevisionNumber, document.Collaboration.Group.GroupId, document.Publication.Groups.Single().GroupId });

			// Delete is passed 5, the current revision; the document then reads as NotFound but
			// still shows up in the deleted list.
			Assert.True(m_client.Delete(m_id, 5).NoContent);
			Assert.True(m_client.GetDocument(m_id).NotFound);
			Assert.Equal(m_id, m_client.ListDeletedDocuments().Ok.Documents.Single().DocumentId);
			// Undelete passes 6, one more than the revision given to Delete.
			Assert.True(m_client.Undelete(m_id, 6).NoContent);
			Assert.False(m_client.GetDocument(m_id).Ok.IsDeleted);
		}

		[Fact]
		public void PollsLongOperationUntilDone()
		{
			// Duplicate does not finish at once: it answers Accepted with an absolute http
			// Location for the operation.
			DocumentSharingClient.DuplicateDocumentResponse accepted = m_client.Duplicate(m_id, "Copy of sermon");
			Assert.True(accepted.Accepted);
			Assert.StartsWith("http://", accepted.Location);

			// ProcessAsyncResponse follows that Location, using a 10 millisecond delay, until the
			// operation reports Created with the new document's id.
			Guid copyId = m_client.ProcessAsyncResponse(accepted, millisecondsToDelay: 10).Created.DocumentId.Value;
			Assert.Equal("Copy of sermon", m_client.GetDocument(copyId).Ok.Title);
			// An unknown document id answers NotFound directly, with no operation to poll.
			Assert.True(m_client.Duplicate(Guid.NewGuid()).NotFound);
		}

		[Fact]
		public void ReplacesAndReadsMetadata()
		{
			// Before any update the document has no metadata and reads as NotFound.
			Assert.True(m_client.GetDocumentMetadataAsync(m_id, CancellationToken.None).Result.NotFound);

			var changeSet = new CollectionChangeSetDto<DocumentMetadataItemDto>
			{
				Replace = new[]
				{
					new DocumentMetadataItemDto { Kind = "Tag", Tag = new TagDto { Value = "easter" } },
					new DocumentMetadataItemDto { Kind = "Language", Language = new LanguageDto { Value = LanguageKinds.German } },
				}.ToReadOnlyCollection(),
			};
			// A Replace change set sets the whole item list, so the update returns both items.
			Assert.Equal(2, m_client.UpdateDocumentMetadataAsync(m_id, changeSet, CancellationToken.None).Result.Ok.Items.Count);
			var items = m_client.GetDocumentMetadataAsync(m_id, CancellationToken.None).Result.Ok.Items;
			// Items come back in the order they were sent; the Language item has no Tag, hence the
			// null.
			Assert.Equal(new[] { "easter", null }, items.Select(x => x.Tag?.Value));
			// LanguageKinds.German is stored and read back as "de-DE".
			Assert.Equal("de-DE", items[1].Language.Value);

			changeSet.Replace = new[] { new DocumentMetadataItemDto { Kind = "Color" } }.ToReadOnlyCollection();
			// The same change set is reused with an unknown Kind, and the handler's BadRequest
			// names that kind in its message.
			Assert.Equal("Unknown metadata kind 'Color'.", m_client.UpdateDocumentMetadataAsync(m_id, changeSet, CancellationToken.None).Result.BadRequest.Message);
		}

		readonly ServiceHost m_host = new ServiceHost();
		readonly DocumentSharingHandler m_service = new DocumentSharingHandler();
		readonly DocumentSharingClient m_client;
		readonly Guid m_id = Guid.NewGuid();
	}
}
