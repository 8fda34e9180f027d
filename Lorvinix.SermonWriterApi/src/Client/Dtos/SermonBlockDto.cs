using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.SermonWriterApi.Client.Dtos
{
	/// <summary>
	/// A block of a sermon: text (its content items), a passage, a clipping or an editable one, with its slides.
	/// </summary>
	public sealed class SermonBlockDto
	{
		public string Id { get; set; }

		public string Kind { get; set; }

		public bool Question { get; set; }

		public bool Handout { get; set; }

		public int Indent { get; set; }

		public ReadOnlyCollection<SermonBlockContentItemDto> Content { get; set; }

		public SermonPassageDto Passage { get; set; }

		public SermonClippingDto Clipping { get; set; }

		public SermonEditablePassageDto EditablePassage { get; set; }

		public SermonEditableClippingDto EditableClipping { get; set; }

		public string Style { get; set; }

		public ReadOnlyCollection<SlideGroupDto> SlideGroups { get; set; }

		public bool NeedsSlides { get; set; }

		[JsonProperty("uiVersion")]
		public int UIVersion { get; set; }

		/// <summary>
		/// A deep copy.
		/// </summary>
		public SermonBlockDto Clone() => DtoUtility.Clone(this);
	}

	/// <summary>
	/// A run of a block's text: plain text, or a reference.
	/// </summary>
	public sealed class SermonBlockContentItemDto
	{
		public string Text { get; set; }

		public SermonReferenceDto Reference { get; set; }
	}

	public sealed class SermonResourceDto
	{
		public string Id { get; set; }

		public string Version { get; set; }

		public string Title { get; set; }

		public string AbbreviatedTitle { get; set; }
	}

	public sealed class SermonPassageOptionsDto
	{
		public string StyleName { get; set; }

		public bool? VerseNumbers { get; set; }

		public bool? SectionHeadings { get; set; }

		public bool? WordsOfChristInRed { get; set; }
	}

	public sealed class SermonPassageDto
	{
		public SermonResourceDto Resource { get; set; }

		public SermonReferenceDto Reference { get; set; }

		public SermonPassageOptionsDto Options { get; set; }
	}

	/// <summary>
	/// A saved text range of a resource and a position within it.
	/// </summary>
	public sealed class SermonTextRangeDto
	{
		public string Saved { get; set; }

		public string Position { get; set; }
	}

	public sealed class SermonClippingDto
	{
		public SermonResourceDto Resource { get; set; }

		public SermonTextRangeDto TextRange { get; set; }

		public string Title { get; set; }

		/// <summary>
		/// The clipping's text on its slide (generated).
		/// </summary>
		public string SlideText { get; set; }
	}

	public sealed class SermonEditablePassageDto
	{
		public SermonResourceDto Resource { get; set; }

		public SermonReferenceDto Reference { get; set; }

		public bool? IsLabelBlock { get; set; }

		public int? GroupId { get; set; }

		public bool? OneVersePerSlide { get; set; }
	}

	public sealed class SermonEditableClippingDto
	{
		public SermonResourceDto Resource { get; set; }

		public SermonTextRangeDto TextRange { get; set; }

		public string Title { get; set; }

		public bool? IsLabelBlock { get; set; }

		public int? GroupId { get; set; }
	}

	public sealed class SlideGroupDto
	{
		public SlideGroupMediaDto Media { get; set; }

		public ReadOnlyCollection<string> AdditionalBlockIds { get; set; }

		public bool? UserEdited { get; set; }
	}

	public sealed class SlideGroupMediaDto
	{
		public string Id { get; set; }

		public string Kind { get; set; }

		public JToken Data { get; set; }
	}
}
