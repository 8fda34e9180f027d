/*
 * Pairs a string key with a feature string; the debugger displays each instance by its Key value.
 */
using System.Diagnostics;

namespace Lorvinix.AtlasServices.Client.Dtos
{
	/// <summary>
	/// Represents Geojson
	/// </summary>
	[DebuggerDisplay("{Key}")]
	public sealed class HotSpotFeatureDto
	{
		public string Key { get; set; }

		public string Feature { get; set; }
	}

}
