using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lorvinix.Sync.Client.Utility;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A book the user builds from their own documents (see <see cref="PersonalBookManager"/>): its
	/// source files, metadata and cover, compiled into a resource with <see cref="ResourceId"/>.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class PersonalBook
	{
		/// <summary>
		/// The size cover images are scaled to fit or fill.
		/// </summary>
		public static readonly BitmapSizeConstraint CoverImageSizeConstraint = new BitmapSizeConstraint { Kind = BitmapSizeConstraintKind.UniformToFill, Width = 160, Height = 256 };

		public PersonalBook()
			: this(null)
		{
		}

		public PersonalBook(long? id)
		{
			Id = id;
			SourceFilePaths = new List<string>();
			m_metadata = new List<TupleStruct<MetadataCategory, string>>();
		}

		/// <summary>
		/// The database id; null until the book is first saved.
		/// </summary>
		public long? Id { get; set; }

		public string ResourceId { get; set; }
		public string Title { get; set; }

		/// <summary>
		/// The authors, as <see cref="GetAuthorsString"/> joins them.
		/// </summary>
		public string Authors { get; set; }
		public string Description { get; set; }
		public LanguageName Language { get; set; }
		public string Copyright { get; set; }
		public string ResourceType { get; set; }
		public byte[] CoverImage { get; set; }
		public DateTimeOffset? LastCompiledDate { get; set; }
		public SyncRevisionToken Token { get; set; }
		public IList<string> SourceFilePaths { get; }

		public void AddMetadata(MetadataCategory category, string strValue)
		{
			m_metadata.Add(TupleStruct.Create(category, strValue));
		}

		public IEnumerable<TupleStruct<MetadataCategory, string>> GetAllMetadata()
		{
			return m_metadata.AsReadOnly();
		}

		/// <summary>
		/// Joins authors with "; " (the separator <see cref="GetAuthorsCollection"/> splits on).
		/// </summary>
		public static string GetAuthorsString(IEnumerable<string> authors)
		{
			return authors == null ? null : string.Join(c_strAuthorSeparator, authors.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()));
		}

		public static ReadOnlyCollection<string> GetAuthorsCollection(string strAuthors)
		{
			return (strAuthors ?? "").Split(new[] { c_strAuthorSeparator.Trim() }, StringSplitOptions.RemoveEmptyEntries)
				.Select(x => x.Trim()).Where(x => x.Length != 0).ToList().AsReadOnly();
		}

		const string c_strAuthorSeparator = "; ";

		readonly List<TupleStruct<MetadataCategory, string>> m_metadata;
	}

	/// <summary>
	/// The kinds of extra metadata a personal book stores (their numbers are stored in its database).
	/// </summary>
	public enum MetadataCategory
	{
		AbbreviatedTitle = 1,
		AlternateTitle = 2,
		PublicationDate = 3,
		Publisher = 4,
		SeriesTitle = 5,
		SubjectHeading = 6,
	}
}
