/*
 * Declares the JSON shapes exchanged with the reading-plans service. These are plans with their
 * resource, sessions and status summary, the lists that return them with a total, the create and
 * mark-read requests, and plan templates. Plan and template ids go through
 * GuidLowerNoDashJsonConverter. Most optional members are marked to be left out of the JSON when
 * null, while numbers and flags are always written.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.ReadingPlans.Contracts
{
	/// <summary>
	/// The fields of a reference reading that the service includes ("refInclude").
	/// </summary>
	[Flags]
	public enum ReferenceFieldsDto
	{
		None = 0,
		/// <summary>
		/// Flags values combine: Title | Verse is 3, and None (0) asks for neither.
		/// </summary>
		Title = 1,
		Verse = 2,
	}

	/// <summary>
	/// The fields of a contents-entry or display-article reading that the service includes.
	/// </summary>
	[Flags]
	public enum NonReferenceFieldsDto
	{
		None = 0,
		Title = 1,
		Text = 2,
	}

	/// <summary>
	/// How the service renders references ("refStyle").
	/// </summary>
	public enum ReferenceStyleDto
	{
		/// <summary>
		/// Without explicit values these members are 0, 1 and 2, with Default first.
		/// </summary>
		Default,
		Abbreviated,
		Full,
	}

	public sealed class ReadingPlanResourceDto
	{
		/// <summary>
		/// Unlike Title, ResourceId has no NullValueHandling, so a null id is written as JSON null.
		/// </summary>
		[JsonProperty( "resourceId" )]
		public string ResourceId { get; set; }

		[JsonProperty( "title", NullValueHandling = NullValueHandling.Ignore )]
		public string Title { get; set; }
	}

	/// <summary>
	/// One day of a plan: its date ("yyyy-MM-dd"), whether it was read, and its readings.
	/// </summary>
	public sealed class ReadingPlanSessionDto
	{
		/// <summary>
		/// Nothing here parses or checks the date text; callers must produce and read that form
		/// themselves.
		/// </summary>
		[JsonProperty( "date" )]
		public string Date { get; set; }

		[JsonProperty( "isRead" )]
		public bool IsRead { get; set; }

		[JsonProperty( "readings", NullValueHandling = NullValueHandling.Ignore )]
		public ReadOnlyCollection<string> Readings { get; set; }
	}

	/// <summary>
	/// Wraps a plan's sessions with Total, which is written even when Sessions is null and left
	/// out.
	/// </summary>
	public sealed class ReadingPlanSessionsDto
	{
		[JsonProperty( "total" )]
		public int Total { get; set; }

		[JsonProperty( "sessions", NullValueHandling = NullValueHandling.Ignore )]
		public ReadOnlyCollection<ReadingPlanSessionDto> Sessions { get; set; }
	}

	public sealed class ReadingPlanScheduleDto
	{
		/// <summary>
		/// The JSON name is "revision" while the property is RevisionNumber, so match service
		/// payloads by the JSON name.
		/// </summary>
		[JsonProperty( "revision" )]
		public long RevisionNumber { get; set; }

		[JsonProperty( "sessions", NullValueHandling = NullValueHandling.Ignore )]
		public ReadOnlyCollection<ReadingPlanSessionDto> Sessions { get; set; }
	}

	/// <summary>
	/// How far behind the plan's reader is on a given day, with the unread sessions.
	/// </summary>
	public sealed class ReadingPlanStatusSummaryDto
	{
		[JsonProperty( "sessionsBehind" )]
		public int SessionsBehind { get; set; }

		[JsonProperty( "sessions", NullValueHandling = NullValueHandling.Ignore )]
		public ReadOnlyCollection<ReadingPlanSessionDto> Sessions { get; set; }
	}

	public sealed class ReadingPlanDto
	{
		/// <summary>
		/// Id is non-nullable, so every serialized plan carries an id, Guid.Empty if none was set.
		/// </summary>
		[JsonProperty( "id" ), JsonConverter( typeof( GuidLowerNoDashJsonConverter ) )]
		public Guid Id { get; set; }

		[JsonProperty( "title", NullValueHandling = NullValueHandling.Ignore )]
		public string Title { get; set; }

		[JsonProperty( "resource", NullValueHandling = NullValueHandling.Ignore )]
		public ReadingPlanResourceDto Resource { get; set; }

		[JsonProperty( "sessions", NullValueHandling = NullValueHandling.Ignore )]
		public ReadingPlanSessionsDto Sessions { get; set; }

		[JsonProperty( "status", NullValueHandling = NullValueHandling.Ignore )]
		public ReadingPlanStatusSummaryDto Status { get; set; }
	}

	public sealed class GetReadingPlansResultDto
	{
		[JsonProperty( "total" )]
		public int Total { get; set; }

		[JsonProperty( "plans", NullValueHandling = NullValueHandling.Ignore )]
		public ReadOnlyCollection<ReadingPlanDto> Plans { get; set; }
	}

	/// <summary>
	/// A new plan: from a template, or over a resource starting on a date ("yyyy-MM-dd").
	/// </summary>
	public sealed class CreateReadingPlanRequestDto
	{
		[JsonProperty( "title", NullValueHandling = NullValueHandling.Ignore )]
		public string Title { get; set; }

		/// <summary>
		/// TemplateId is nullable with Ignore, so a request that sets no template omits
		/// "templateId" instead of sending an empty GUID.
		/// </summary>
		[JsonProperty( "templateId", NullValueHandling = NullValueHandling.Ignore ), JsonConverter( typeof( GuidLowerNoDashJsonConverter ) )]
		public Guid? TemplateId { get; set; }

		[JsonProperty( "resource", NullValueHandling = NullValueHandling.Ignore )]
		public ReadingPlanResourceDto Resource { get; set; }

		[JsonProperty( "startDate", NullValueHandling = NullValueHandling.Ignore )]
		public string StartDate { get; set; }
	}

	public sealed class CreateReadingPlanResultDto
	{
		/// <summary>
		/// Id is the only member returned on creation; being a value type, it is Guid.Empty if the
		/// response lacks "id".
		/// </summary>
		[JsonProperty( "id" ), JsonConverter( typeof( GuidLowerNoDashJsonConverter ) )]
		public Guid Id { get; set; }
	}

	public sealed class MarkSessionRequestDto
	{
		/// <summary>
		/// A bool is always written, so false is sent explicitly rather than omitted.
		/// </summary>
		[JsonProperty( "isRead" )]
		public bool IsRead { get; set; }
	}

	public sealed class ReadingPlanTemplateDto
	{
		[JsonProperty( "id" ), JsonConverter( typeof( GuidLowerNoDashJsonConverter ) )]
		public Guid Id { get; set; }

		[JsonProperty( "title", NullValueHandling = NullValueHandling.Ignore )]
		public string Title { get; set; }

		[JsonProperty( "description", NullValueHandling = NullValueHandling.Ignore )]
		public string Description { get; set; }
	}

	public sealed class ReadingPlanTemplateCollectionDto
	{
		[JsonProperty( "total" )]
		public int Total { get; set; }

		[JsonProperty( "templates", NullValueHandling = NullValueHandling.Ignore )]
		public ReadOnlyCollection<ReadingPlanTemplateDto> Templates { get; set; }
	}
}
