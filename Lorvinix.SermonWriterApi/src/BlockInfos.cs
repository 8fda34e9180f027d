namespace Lorvinix.SermonWriterApi
{
	/// <summary>
	/// A resource a block quotes.
	/// </summary>
	public sealed class ResourceInfo
	{
		public ResourceInfo(string id, string version, string title, string abbreviatedTitle)
		{
			Id = id;
			Version = version;
			Title = title;
			AbbreviatedTitle = abbreviatedTitle;
		}

		public string Id { get; }

		public string Version { get; }

		public string Title { get; }

		public string AbbreviatedTitle { get; }
	}

	/// <summary>
	/// How a passage is shown.
	/// </summary>
	public sealed class PassageOptions
	{
		public PassageOptions(string styleName, bool? verseNumbers, bool? sectionHeadings, bool? wordsOfChristInRed)
		{
			StyleName = styleName;
			VerseNumbers = verseNumbers;
			SectionHeadings = sectionHeadings;
			WordsOfChristInRed = wordsOfChristInRed;
		}

		public string StyleName { get; }

		public bool? VerseNumbers { get; }

		public bool? SectionHeadings { get; }

		public bool? WordsOfChristInRed { get; }
	}

	/// <summary>
	/// A Bible passage in a block: the resource, the reference and how it is shown.
	/// </summary>
	public sealed class Passage
	{
		public Passage(ResourceInfo resource, string reference, PassageOptions options)
		{
			Resource = resource;
			Reference = reference;
			Options = options;
		}

		public ResourceInfo Resource { get; }

		public string Reference { get; }

		public PassageOptions Options { get; }
	}

	/// <summary>
	/// A clipping of a resource in a block: the resource, the saved text range, the position within it and a title.
	/// </summary>
	public sealed class Clipping
	{
		public Clipping(ResourceInfo resource, string textRange, string position, string title)
		{
			Resource = resource;
			TextRange = textRange;
			Position = position;
			Title = title;
		}

		public ResourceInfo Resource { get; }

		public string TextRange { get; }

		public string Position { get; }

		public string Title { get; }
	}

	/// <summary>
	/// A passage whose text the user may edit on the slides.
	/// </summary>
	public sealed class EditablePassage
	{
		public EditablePassage(ResourceInfo resource, string reference, bool? isLabelBlock, int? groupId, bool? oneVersePerSlide)
		{
			Resource = resource;
			Reference = reference;
			IsLabelBlock = isLabelBlock;
			GroupId = groupId;
			OneVersePerSlide = oneVersePerSlide;
		}

		public ResourceInfo Resource { get; }

		public string Reference { get; }

		public bool? IsLabelBlock { get; }

		public int? GroupId { get; }

		public bool? OneVersePerSlide { get; }
	}

	/// <summary>
	/// A clipping whose text the user may edit on the slides.
	/// </summary>
	public sealed class EditableClipping
	{
		public EditableClipping(ResourceInfo resource, string textRange, string position, string title, bool? isLabelBlock, int? groupId)
		{
			Resource = resource;
			TextRange = textRange;
			Position = position;
			Title = title;
			IsLabelBlock = isLabelBlock;
			GroupId = groupId;
		}

		public ResourceInfo Resource { get; }

		public string TextRange { get; }

		public string Position { get; }

		public string Title { get; }

		public bool? IsLabelBlock { get; }

		public int? GroupId { get; }
	}
}
