using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ReadingPlans
{
	/// <summary>
	/// What a plan reads and at what pace; the plan's schedule is made from these.
	/// </summary>
	public sealed class ReadingPlanSettings
	{
		[JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceId { get; set; }

		[JsonProperty("boundaryKind")]
		public string BoundaryKind { get; set; }

		/// <summary>
		/// The part of the resource read; null reads the entire resource.
		/// </summary>
		[JsonProperty("range", NullValueHandling = NullValueHandling.Ignore)]
		public ReadingPlanRange Range { get; set; }

		[JsonProperty("frequency", NullValueHandling = NullValueHandling.Ignore)]
		public ReadingPlanFrequency Frequency { get; set; }

		[JsonProperty("startDate")]
		public DateTime StartDate { get; set; }

		[JsonProperty("timeframe", NullValueHandling = NullValueHandling.Ignore)]
		public ReadingPlanTimeframe Timeframe { get; set; }
	}

	public sealed class ReadingPlanFrequency
	{
		[JsonProperty("mode")]
		public ReadingPlanFrequencyMode Mode { get; set; }

		[JsonProperty("days", NullValueHandling = NullValueHandling.Ignore)]
		public ReadingPlanFrequencyDays? Days { get; set; }
	}

	public sealed class ReadingPlanTimeframe
	{
		[JsonProperty("mode")]
		public ReadingPlanTimeframeMode Mode { get; set; }

		/// <summary>
		/// The end date (with <see cref="ReadingPlanTimeframeMode.FixedEndDate"/>).
		/// </summary>
		[JsonProperty("date", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? Date { get; set; }

		/// <summary>
		/// The number of weeks, sessions or verses the mode names.
		/// </summary>
		[JsonProperty("number", NullValueHandling = NullValueHandling.Ignore)]
		public int? Number { get; set; }
	}

	/// <summary>
	/// The references a plan reads: records of references, from a user-defined or prebuilt range.
	/// </summary>
	public sealed class ReadingPlanRange
	{
		[JsonProperty("references", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<ReadOnlyCollection<string>> References { get; set; }

		[JsonProperty("isUserDefined")]
		public bool IsUserDefined { get; set; }

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("prebuiltCustomName", NullValueHandling = NullValueHandling.Ignore)]
		public string PrebuiltCustomName { get; set; }
	}
}
