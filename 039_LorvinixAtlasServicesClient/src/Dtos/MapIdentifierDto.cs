using System;
using System.Linq;

namespace Lorvinix.AtlasServices.Client.Dtos
{
	/// <summary>
	/// Represents a unique map within the system.
	/// </summary>
	public sealed class MapIdentifierDto
	{
		/// <summary>
		/// A simple name to uniquely identify the map. An example is "Denver"
		/// If multiple styles or versions are made available, the identifier remains
		/// the same, but the style or version id is modified.
		/// </summary>
		public string MapId { get; set; }

		/// <summary>
		/// A matching Version to the Map Id. For "Denver" you could have a version identifier
		/// of "322" indicating it is imagery from May 2013. Client code should treat all values
		/// as opaque identifiers.
		/// </summary>
		public string Version { get; set; }
	}
}
