using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.Metadata
{
	/// <summary>
	/// A shared document's metadata as the document sharing service keeps it: its language, tags and
	/// description (see <see cref="DocumentMetadataManager"/>).
	/// </summary>
	public sealed class DocumentMetadata
	{
		public string DocumentId { get; set; }

		public LanguageName Language { get; set; }

		public IReadOnlyList<string> Tags { get; set; }

		public string Description { get; set; }
	}
}
