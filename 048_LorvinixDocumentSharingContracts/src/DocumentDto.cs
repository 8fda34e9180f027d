/*
 * Describes one document by id, revision, modification date, deletion flag, title, creator and
 * modifier, kind, available actions, publication, collaboration, copy link and free-form metadata.
 * The nested parts and strings are left out of the JSON when null, while id, revision and deletion
 * flag are always written. Every property carries Order -999, which places it ahead of any
 * property left at the default order.
 */
using System;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.DocumentSharing.Contracts
{
	public class DocumentDto
	{
		[JsonProperty ("id", Order = -999), JsonConverter (typeof (GuidLowerNoDashJsonConverter))]
		public Guid DocumentId { get; set; }

		[JsonProperty ("rev", Order = -999)]
		public long RevisionNumber { get; set; }

		/// <summary>
		/// Nullable, so a missing modification time is left out rather than written as a default
		/// date.
		/// </summary>
		[JsonProperty ("mod", NullValueHandling = NullValueHandling.Ignore, Order = -999), JsonConverter (typeof (IsoDateTimeOffsetJsonConverter))]
		public DateTimeOffset? ModifiedDate { get; set; }

		[JsonProperty ("del", Order = -999)]
		public bool IsDeleted { get; set; }

		[JsonProperty ("title", NullValueHandling = NullValueHandling.Ignore, Order = -999)]
		public string Title { get; set; }

		[JsonProperty ("creator", NullValueHandling = NullValueHandling.Ignore, Order = -999)]
		public UserDto Creator { get; set; }

		[JsonProperty ("modifier", NullValueHandling = NullValueHandling.Ignore, Order = -999)]
		public UserDto Modifier { get; set; }

		[JsonProperty ("kind", NullValueHandling = NullValueHandling.Ignore, Order = -999)]
		public DocumentKindDto Kind { get; set; }

		[JsonProperty ("actions", NullValueHandling = NullValueHandling.Ignore, Order = -999)]
		public AvailableActionsDto AvailableActions { get; set; }

		[JsonProperty ("publication", NullValueHandling = NullValueHandling.Ignore, Order = -999)]
		public PublicationDto Publication { get; set; }

		[JsonProperty ("collaboration", NullValueHandling = NullValueHandling.Ignore, Order = -999)]
		public CollaborationDto Collaboration { get; set; }

		[JsonProperty ("copy", NullValueHandling = NullValueHandling.Ignore, Order = -999)]
		public CopyDto Copy { get; set; }

		/// <summary>
		/// JToken can hold any JSON object, array or value, so metadata passes through with no
		/// fixed shape.
		/// </summary>
		[JsonProperty ("metadata", NullValueHandling = NullValueHandling.Ignore, Order = -999)]
		public JToken Metadata { get; set; }
	}
}
