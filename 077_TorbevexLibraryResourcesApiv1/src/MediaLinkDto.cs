using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Media link Dto.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class MediaLinkDto
		: ServiceDto<MediaLinkDto>
	{
		/// <summary>
		/// Resource.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// Indexed offset.
		/// </summary>
		public int? IndexedOffset { get; set; }

		/// <summary>
		/// Baggage path.
		/// </summary>
		public string BaggagePath { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(MediaLinkDto other)
		{
			return other != null &&
				ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) &&
				IndexedOffset == other.IndexedOffset &&
				BaggagePath == other.BaggagePath;
		}
	}
}
