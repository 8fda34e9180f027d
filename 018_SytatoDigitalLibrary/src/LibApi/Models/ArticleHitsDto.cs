using System.Collections.Generic;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.LibApi.Models
{
	/// <summary>
	/// Represents the search hit results of searching a resource
	/// </summary>
	[JsonObject]
	public sealed class ArticleHitsDto
	{
		/// <summary>
		/// List of hits from a resource
		/// </summary>
		[JsonProperty("articleHits")]
		public IEnumerable<ArticleHitDto> Hits { get; set; }

		/// <summary>
		/// Number of articles that were hit in the resource
		/// </summary>
		[JsonProperty("articleCount")]
		public int ArticleCount { get; set; }

		/// <summary>
		/// Total number of hits in the resource
		/// </summary>
		[JsonProperty("hitCount")]
		public int HitCount { get; set; }
	}
}
