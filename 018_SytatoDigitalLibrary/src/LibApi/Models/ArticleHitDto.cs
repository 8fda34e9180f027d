using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.LibApi.Models
{
	/// <summary>
	/// Represents an individual resource article result
	/// </summary>
	[JsonObject]
	public sealed class ArticleHitDto
	{
		/// <summary>
		/// Title of article from results
		/// </summary>
		[JsonProperty("articleTitle")]
		public string ArticleTitle { get; set; }

		/// <summary>
		/// Number of hits found in this article
		/// </summary>
		[JsonProperty("hitCount")]
		public int HitCount { get; set; }

		/// <summary>
		/// Verse reference of article result
		/// </summary>
		[JsonProperty("reference")]
		public string Reference { get; set; }

		/// <summary>
		/// Text preview of result with hits in bold
		/// </summary>
		[JsonProperty("preview")]
		public string Preview { get; set; }
	}
}
