using System.CodeDom.Compiler;
using System.Net.Http;
using System.Xml.Serialization;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A georegion defined by latitude and longitude.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GeoRegionDto : ServiceDto<GeoRegionDto>
	{
		/// <summary>
		/// Creates an instance of the <see cref="GeoRegionDto"/> type.
		/// </summary>
		public GeoRegionDto()
		{
		}

		/// <summary>
		/// The north latitude in degrees.
		/// </summary>
		public double? NorthLatitude { get; set; }

		/// <summary>
		/// The west longitude in degrees.
		/// </summary>
		public double? WestLongitude { get; set; }

		/// <summary>
		/// The south latitude in degrees.
		/// </summary>
		public double? SouthLatitude { get; set; }

		/// <summary>
		/// The east longitude in degrees.
		/// </summary>
		public double? EastLongitude { get; set; }

		/// <summary>
		/// Indicates that the latitude and longitude coordinates are known precisely.
		/// </summary>
		public bool? IsPoint { get; set; }

		/// <summary>
		/// Indicates that the ancient location (and/or its identification with a modern location) is uncertain.
		/// </summary>
		public bool? IsProbable { get; set; }

		// Determines whether the specified DTO is equivalent to the current DTO.
		/// <inheritdoc/>
		public override bool IsEquivalentTo(GeoRegionDto? other) => other != null && NorthLatitude == other.NorthLatitude && WestLongitude == other.WestLongitude && SouthLatitude == other.SouthLatitude && EastLongitude == other.EastLongitude && IsPoint == other.IsPoint && IsProbable == other.IsProbable;
	}
}
