using System;

namespace Sytato.DigitalLibrary.Documents
{
	/// <summary>
	/// Converts between a document id ("Document:" + kind + ":" + 32 hex digits, see
	/// <see cref="DocumentManager"/>) and the Guid that sync items carry.
	/// </summary>
	public static class DocumentSyncUtility
	{
		/// <summary>
		/// Reads the Guid after the last ':' of the document id; throws <see cref="FormatException"/>
		/// when it is not one.
		/// </summary>
		public static Guid ConvertDocumentIdToGuid(this string documentId)
		{
			if (documentId == null)
				throw new ArgumentNullException(nameof(documentId));

			return Guid.ParseExact(documentId.Substring(documentId.LastIndexOf(':') + 1), "N");
		}

		public static string ConvertGuidToDocumentId(this string kindName, Guid guid)
		{
			return DocumentManager.GetDocumentId(kindName, guid);
		}
	}
}
