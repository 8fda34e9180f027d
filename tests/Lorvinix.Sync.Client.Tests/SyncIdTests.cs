/*
 * Checks the sync id helpers. CreateLegalIdFromText leaves a legal id unchanged, turns other text
 * into a legal id that keeps its legal prefix, returns the same id when run again, keeps different
 * inputs apart, and stays within MaxIdLength. Document ids built from a GUID convert back only in
 * their exact form.
 */
using System;
using Xunit;

namespace Lorvinix.Sync.Client.Tests
{
	public sealed class SyncIdTests
	{
		[Fact]
		public void LegalIdsFromTextAreStableAndDistinct()
		{
			Assert.Equal("Library/First", SyncUtility.CreateLegalIdFromText("Library/First"));
			string id = SyncUtility.CreateLegalIdFromText("en/Straße");
			Assert.True(SyncUtility.IsLegalId(id));
			Assert.StartsWith("en/", id);
			Assert.Equal(id, SyncUtility.CreateLegalIdFromText(id));
			Assert.NotEqual(id, SyncUtility.CreateLegalIdFromText("en/Straêe"));
			Assert.NotEqual(SyncUtility.CreateLegalIdFromText("a b"), SyncUtility.CreateLegalIdFromText("a_b"));
			Assert.True(SyncUtility.CreateLegalIdFromText(new string('x', 300)).Length <= SyncUtility.MaxIdLength);
		}

		[Fact]
		public void DocumentIdsRoundTripOnlyInCanonicalForm()
		{
			var guid = Guid.NewGuid();
			string id = DocumentSyncUtility.ConvertGuidToDocumentId("Notes", guid);
			Assert.Equal(guid, DocumentSyncUtility.ConvertDocumentIdToGuid(id));
			// Upper-casing the id makes the try variant return null, and a bare GUID string makes
			// the strict variant throw.
			Assert.Null(DocumentSyncUtility.TryConvertDocumentIdToGuid(id.ToUpperInvariant()));
			Assert.Throws<SyncItemException>(() => DocumentSyncUtility.ConvertDocumentIdToGuid(guid.ToString()));
		}
	}
}
