using System.Collections.Generic;

namespace Lorvinix.AtlasServices.Client.Dtos
{
	/// <summary>
	/// Represents a collection of hot spots.
	/// </summary>
	public sealed class HotSpotFeatureCollectionDto
	{
		/// <summary>
		/// The list of hot spot features.
		/// </summary>
		public IDictionary<string, HotSpotFeatureDto> Features { get; set; }

		/// <summary>
		/// The opaque identifier representing where in the results set this set of results starts.
		/// </summary>
		public string NextBatchToken { get; set; }
	}

}
