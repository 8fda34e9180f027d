namespace Sytato.SearchEngine
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// What the index keeps of one document: its external id, the range of offsets its postings
	/// use, and its sections of each section type (type 0 is the default section type).
	/// </summary>
	internal sealed class DocumentMetadata
	{
		public DocumentMetadata(String strDocumentId)
		{
			DocumentId = strDocumentId;
			MinimumOffset = Int32.MaxValue;
			MaximumOffset = 0;
			Sections = new Dictionary<Int32, List<DocumentSection>>();
		}

		public String DocumentId { get; }

		public Int32 MinimumOffset { get; set; }

		public Int32 MaximumOffset { get; set; }

		public Boolean HasPostings
		{
			get { return MinimumOffset != Int32.MaxValue; }
		}

		/// <summary>
		/// Sections by section type; each list is ordered by start offset, and an open section
		/// lasts until the next entry (a closed entry marks text outside any section).
		/// </summary>
		public Dictionary<Int32, List<DocumentSection>> Sections { get; }
	}

	/// <summary>
	/// A section type: its name and how many sections with postings, and how many postings, all
	/// documents hold of it.
	/// </summary>
	internal sealed class SectionTypeMetadata
	{
		public SectionTypeMetadata(String strName)
		{
			Name = strName;
		}

		public String Name { get; }

		public Int32 SectionsWithPostings { get; set; }

		public Int64 TotalPostings { get; set; }
	}
}
