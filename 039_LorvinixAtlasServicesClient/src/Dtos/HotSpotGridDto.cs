using System.Collections.Generic;

namespace Lorvinix.AtlasServices.Client.Dtos
{
	/// <summary>
	/// Represents a grid of hot spot data at a particular zoom and tile location.
	/// </summary>
	public sealed class HotSpotGridDto
	{
		/// <summary>
		/// The grid containing keys to retrieve each hot spot's features.
		/// </summary>
		public IList<string> Grid { get; set; }

		/// <summary>
		/// A collection of keys needed for the grid.
		/// </summary>
		public IList<string> Keys { get; set; }
	}
}
