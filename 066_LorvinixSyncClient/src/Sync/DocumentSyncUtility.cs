using System;
using Sytato.Utility;

namespace Lorvinix.Sync
{
	/// <summary>
	/// Converts between document GUIDs and the uniform document ids of the sync services,
	/// "Document:{serviceName}:{guid as 32 lowercase hex digits}" (the ids the document manager gives its documents, which
	/// the notes store syncs under their own ids).
	/// </summary>
	public static class DocumentSyncUtility
	{
		public static string ConvertGuidToDocumentId(string serviceName, Guid documentGuid)
		{
			if (string.IsNullOrEmpty(serviceName) || serviceName.IndexOf(c_separator) >= 0)
				throw new ArgumentException("The service name must be non-empty and without '" + c_separator + "'.", nameof(serviceName));
			return c_prefix + serviceName + c_separator + documentGuid.ToLowerNoDashString();
		}

		/// <summary>
		/// The GUID of a document id in canonical form; throws <see cref="SyncItemException"/> otherwise.
		/// </summary>
		public static Guid ConvertDocumentIdToGuid(string documentId)
		{
			Guid? guid = TryConvertDocumentIdToGuid(documentId);
			if (guid == null)
				throw new SyncItemException("Invalid document id: '" + documentId + "'.");
			return guid.Value;
		}

		/// <summary>
		/// The GUID of a document id in canonical form; null otherwise.
		/// </summary>
		public static Guid? TryConvertDocumentIdToGuid(string documentId)
		{
			int separator = documentId == null ? -1 : documentId.LastIndexOf(c_separator);
			if (separator <= 0)
				return null;
			string hex = documentId.Substring(separator + 1);
			Guid guid;
			if (hex.Length != 32 || !Guid.TryParseExact(hex, "N", out guid) || guid.ToLowerNoDashString() != hex)
				return null;
			return guid;
		}

		const char c_separator = ':';
		const string c_prefix = "Document:";
	}
}
