/*
 * Reports a user's most recent activity date for an app, with optional platform details.
 */
using Newtonsoft.Json;
using System;

namespace Lorvinix.TouchPoints.Models
{
	public sealed class RecentActivityResultDto
	{	
		public int UserId { get; set; }

		public string AppId { get; set; }

		/// <summary>
		/// When Platform is null, Json.NET leaves it out of the output.
		/// </summary>
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string Platform { get; set; }

		/// <summary>
		/// PlatformVersion is likewise left out of the output when null.
		/// </summary>
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string PlatformVersion { get; set; }

		public DateTimeOffset Date { get; set; }
	}
}
