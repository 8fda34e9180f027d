using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.SermonWriterApi.Client.Dtos
{
	/// <summary>
	/// A sermon document: its title and content.
	/// </summary>
	public sealed class SermonDocumentDto
	{
		public string Title { get; set; }

		public SermonContentDto Content { get; set; }

		/// <summary>
		/// A deep copy.
		/// </summary>
		public SermonDocumentDto Clone() => DtoUtility.Clone(this);
	}

	/// <summary>
	/// A sermon's details and blocks.
	/// </summary>
	public sealed class SermonContentDto
	{
		public SermonInfoDto Info { get; set; }

		public ReadOnlyCollection<SermonBlockDto> Blocks { get; set; }

		/// <summary>
		/// Whether the sermon was imported from another program.
		/// </summary>
		public bool? Import { get; set; }
	}

	/// <summary>
	/// The details of a sermon.
	/// </summary>
	public sealed class SermonInfoDto
	{
		public UserInfoDto Author { get; set; }

		public GroupInfoDto Church { get; set; }

		public string Series { get; set; }

		/// <summary>
		/// The sermon's date, as yyyy-MM-dd.
		/// </summary>
		public string Date { get; set; }

		public SermonTagsInfoDto TagsInfo { get; set; }

		public ReadOnlyCollection<string> Audiences { get; set; }

		public ReadOnlyCollection<SermonBlockDto> Notes { get; set; }

		public ReadOnlyCollection<SermonBlockDto> Description { get; set; }

		public SlideGroupDto SlideGroup { get; set; }

		public string NotebookId { get; set; }

		public bool IsTemplate { get; set; }

		public LectionaryInfoDto LectionaryInfo { get; set; }

		public ReadOnlyCollection<ExportDto> Exports { get; set; }

		public ReadOnlyCollection<Sync.Dtos.OccasionInfoDto> Occasions { get; set; }

		public AutoPublishInfoDto AutoPublish { get; set; }

		public string Language { get; set; }

		[JsonProperty("uiVersion")]
		public int UIVersion { get; set; }

		/// <summary>
		/// A deep copy.
		/// </summary>
		public SermonInfoDto Clone() => DtoUtility.Clone(this);
	}

	public sealed class UserInfoDto
	{
		public int? UserId { get; set; }

		public string Name { get; set; }
	}

	public sealed class GroupInfoDto
	{
		public int? GroupId { get; set; }

		public string Title { get; set; }
	}

	public sealed class LectionaryInfoDto
	{
		public string ResourceId { get; set; }

		public string Reference { get; set; }

		public string LectionaryDay { get; set; }

		public string LectionarySeason { get; set; }

		public string LectionaryYear { get; set; }
	}

	public sealed class AutoPublishInfoDto
	{
		public System.DateTime? Date { get; set; }

		public int? AuthorId { get; set; }

		public string AuthorName { get; set; }

		public bool? Active { get; set; }
	}

	/// <summary>
	/// An export of a sermon to another program ("kind" e.g. "proclaim").
	/// </summary>
	public sealed class ExportDto
	{
		public string Kind { get; set; }

		public string Id { get; set; }

		public System.DateTime? Date { get; set; }

		public string ProclaimServiceItemMapping { get; set; }
	}

	public sealed class SermonTagsInfoDto
	{
		public ReadOnlyCollection<SermonReferenceDto> ReferenceTags { get; set; }

		public ReadOnlyCollection<SermonReferenceDto> TopicTags { get; set; }
	}

	/// <summary>
	/// A data-type reference: its saved form and (generated) its display text.
	/// </summary>
	public sealed class SermonReferenceDto
	{
		public string Raw { get; set; }

		public string Text { get; set; }
	}
}
