using JetBrains.Annotations;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	/// <summary>
	/// Represents settings for loading a sermon document.
	/// </summary>
	public sealed class LoadDocumentSettings
	{
		/// <summary> The external document id of the document to load.</summary>
		public string DocumentId { get; set; }
		/// <summary> The title of the document to load for display if the document cannot be found.</summary>
		public string Title { get; set; }
		/// <summary> Whether to include the content blocks in <see cref="Sermon.SermonDocument.GetContent"/>.</summary>
		public bool IncludeContentBlocks { get; set; }
	}
}
