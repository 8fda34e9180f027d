using System;
using Xunit;

namespace Lorvinix.Sync.Client.Tests
{
	public sealed class SyncIdTests
	{
		[Fact]
		public void LegalIdsFromTextAreStableAndDistinct()
		{
			string id = SyncUtility.CreateLegalIdFromText("Library/First");
			Assert.True(SyncUtility.IsLegalId(id));
			Assert.Equal(id, SyncUtility.CreateLegalIdFromText("Library/First"));
			Assert.NotEqual(id, SyncUtility.CreateLegalIdFromText("Library_First"));
			Assert.Equal("Library_First", SyncUtility.CreateLegalIdFromText("Library_First"));
			Assert.True(SyncUtility.CreateLegalIdFromText(new string('x', 300)).Length <= SyncUtility.MaxIdLength);
		}

		[Fact]
		public void DocumentIdsRoundTripOnlyInCanonicalForm()
		{
			var guid = Guid.NewGuid();
			string id = DocumentSyncUtility.ConvertGuidToDocumentId("Notes", guid);
			Assert.Equal(guid, DocumentSyncUtility.ConvertDocumentIdToGuid(id));
			Assert.Null(DocumentSyncUtility.TryConvertDocumentIdToGuid(id.ToUpperInvariant()));
			Assert.Throws<SyncItemException>(() => DocumentSyncUtility.ConvertDocumentIdToGuid(guid.ToString()));
		}
	}
}
