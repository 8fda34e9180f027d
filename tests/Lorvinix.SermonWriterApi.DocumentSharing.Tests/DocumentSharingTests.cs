/*
 * Builds a shared document with a collaboration and passes it through DocumentActionResult and
 * LatestItems, then checks that constructors reject bad input. Rejected inputs include a blank
 * milestone, a local-kind date, a zero group id and blank id strings.
 */
using System;
using System.Linq;
using Xunit;

namespace Lorvinix.SermonWriterApi.DocumentSharing.Tests
{
	public sealed class DocumentSharingTests
	{
		[Fact]
		public void CarriesSharedDocumentState()
		{
			var collaboration = new Collaboration(7, new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc));
			var document = new Document(Guid.NewGuid(), "Sermon", "5", 2, DateTimeOffset.UtcNow, "6", false, collaboration);
			// A null permissions argument comes back as an empty UpdatedPermissions.
			var result = new DocumentActionResult(new[] { document }, null);
			var latest = new LatestItems<Document>(result.UpdatedDocuments, "m1");
			Assert.Equal(("m1", 7), (latest.Milestone, latest.Items.Single().Collaboration.GroupId));
			Assert.Empty(result.UpdatedPermissions);

			// Each constructor throws ArgumentException: DateTime.Now has Local kind, and " " or
			// "" are rejected as blank.
			Assert.Throws<ArgumentException>(() => new LatestItems<Document>(new Document[0], " "));
			Assert.Throws<ArgumentException>(() => new Collaboration(7, DateTime.Now));
			Assert.Throws<ArgumentException>(() => new Collaboration(0, collaboration.Date));
			Assert.Throws<ArgumentException>(() => new Document(document.Id, "Sermon", " ", 2, DateTimeOffset.UtcNow, "6", false));
			Assert.Throws<ArgumentException>(() => new DocumentPermission(document.Id, "", true));
		}
	}
}
