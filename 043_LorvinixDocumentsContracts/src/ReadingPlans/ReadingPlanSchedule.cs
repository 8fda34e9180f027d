using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ReadingPlans
{
	/// <summary>
	/// The sessions of a plan, one a day that it reads on.
	/// </summary>
	public sealed class ReadingPlanSchedule
	{
		[JsonProperty("scheduleId")]
		public Guid ScheduleId { get; set; }

		[JsonProperty("sessions", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<ReadingPlanSession> Sessions { get; set; }
	}

	public sealed class ReadingPlanSession
	{
		[JsonProperty("date")]
		public DateTime Date { get; set; }

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		/// <summary>
		/// The readings, in records (one record a resource line of the session).
		/// </summary>
		[JsonProperty("readings", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<ReadOnlyCollection<ReadingPlanSessionReading>> Readings { get; set; }
	}

	/// <summary>
	/// One reading: a reference, a contents entry (or range of them), a display article (or range), or a text range
	/// of a resource.
	/// </summary>
	public sealed class ReadingPlanSessionReading
	{
		[JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceId { get; set; }

		[JsonProperty("reference", NullValueHandling = NullValueHandling.Ignore)]
		public string Reference { get; set; }

		[JsonProperty("contentsEntry", NullValueHandling = NullValueHandling.Ignore)]
		public string ContentsEntry { get; set; }

		[JsonProperty("contentsEntryEnd", NullValueHandling = NullValueHandling.Ignore)]
		public string ContentsEntryEnd { get; set; }

		[JsonProperty("displayArticle", NullValueHandling = NullValueHandling.Ignore)]
		public string DisplayArticle { get; set; }

		[JsonProperty("displayArticleEnd", NullValueHandling = NullValueHandling.Ignore)]
		public string DisplayArticleEnd { get; set; }

		[JsonProperty("textRange", NullValueHandling = NullValueHandling.Ignore)]
		public string TextRange { get; set; }
	}
}
