using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A "See also" reference entity.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SeeAlsoEntityDto : ServiceDto<SeeAlsoEntityDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="SeeAlsoEntityDto"/>.
		/// </summary>
		public SeeAlsoEntityDto() {}

		/// <summary>
		/// The related entity.
		/// </summary>
		public string RelatedEntity { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(SeeAlsoEntityDto other)
		{
			return other != null &&
				RelatedEntity == other.RelatedEntity;
		}
	}
}
