using System;
using System.Collections.ObjectModel;
using Lorvinix.SermonWriterApi.Client.Dtos;
using Newtonsoft.Json.Linq;

namespace Lorvinix.SermonWriterApi.Client.Sync.Dtos
{
	/// <summary>
	/// An occasion on which a sermon is preached.
	/// </summary>
	public sealed class OccasionInfoDto
	{
		public DateTime? Date { get; set; }

		public string Venue { get; set; }

		public string Service { get; set; }
	}

	/// <summary>
	/// An export of a sermon as the sync service keeps it (its date always set).
	/// </summary>
	public sealed class ExportInfoDto
	{
		public string Kind { get; set; }

		public string Id { get; set; }

		public DateTime Date { get; set; }

		public string ProclaimServiceItemMapping { get; set; }
	}

	/// <summary>
	/// The exports of one document (its id as lower-case hex without dashes), without the other extra properties.
	/// </summary>
	public sealed class DocumentExportsWithoutExtrasDto
	{
		public string DocumentId { get; set; }

		public ReadOnlyCollection<ExportInfoDto> Exports { get; set; }
	}

	/// <summary>
	/// The properties of a heading that older clients kept in its extra properties.
	/// </summary>
	public sealed class DocumentHeadingExtraDto
	{
		public JObject MediaData { get; set; }

		public AutoPublishInfoDto AutoPublish { get; set; }

		public string Language { get; set; }

		public string NotebookId { get; set; }

		public bool? IsTemplate { get; set; }

		public ReadOnlyCollection<OccasionInfoDto> Occasions { get; set; }

		public LectionaryInfoDto LectionaryInfo { get; set; }

		public ReadOnlyCollection<ExportInfoDto> Exports { get; set; }

		public ReadOnlyCollection<ExportInfoDto> ProclaimServiceItemMappings { get; set; }
	}

	/// <summary>
	/// The properties of a block that older clients kept in its extra properties.
	/// </summary>
	public sealed class BlockExtraDto
	{
		/// <summary>
		/// The media data of the block's slide groups, in their order.
		/// </summary>
		public ReadOnlyCollection<JObject> MediaData { get; set; }

		public SermonPassageOptionsDto PassageOptions { get; set; }

		public SermonEditablePassageDto EditablePassage { get; set; }

		public SermonEditableClippingDto EditableClipping { get; set; }
	}
}
