using System;

namespace Sytato.DigitalLibrary.Documents
{
	/// <summary>
	/// Raised by <see cref="DocumentManager.DocumentChanged"/>: which document changed, how, and whether the
	/// change came from this install or from sync.
	/// </summary>
	public sealed class DocumentChangedEventArgs : EventArgs
	{
		public DocumentChangedEventArgs(DocumentInfo documentInfo, DocumentChangedOperation operation, DocumentChangedBy changedBy)
		{
			DocumentInfo = documentInfo;
			Operation = operation;
			ChangedBy = changedBy;
		}

		public DocumentInfo DocumentInfo { get; }

		public DocumentChangedOperation Operation { get; }

		public DocumentChangedBy ChangedBy { get; }
	}

	public enum DocumentChangedOperation
	{
		Created,
		Added,
		Modified,
		Deleted,
	}

	/// <summary>
	/// Casing of a document kind's title as it is shown.
	/// </summary>
	public enum DocumentTitleCase
	{
		Title,
		LowerCase,
	}

	/// <summary>
	/// Where a document change came from.
	/// </summary>
	public enum DocumentChangedBy
	{
		Local,
		Sync,
	}

	/// <summary>
	/// Tells whether a feature (a document kind's resource id) is unlocked for the user.
	/// </summary>
	public interface ILicenseChecker
	{
		bool IsFeatureUnlocked(string resourceId);
	}
}
