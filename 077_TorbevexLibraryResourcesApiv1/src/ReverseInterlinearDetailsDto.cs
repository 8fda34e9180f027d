using System.CodeDom.Compiler;
using System.Collections.Generic;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Reverse interlinear information.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class ReverseInterlinearDetailsDto : ServiceDto<ReverseInterlinearDetailsDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="ReverseInterlinearDetailsDto"/>.
		/// </summary>
		public ReverseInterlinearDetailsDto() {}

		/// <summary>
		/// Associated resource identifier.
		/// </summary>
		public string AssociatedResourceId { get; set; }

		/// <summary>
		/// Source text resource identifier.
		/// </summary>
		public string SourceTextResourceId { get; set; }

		/// <summary>
		/// The type of data.
		/// </summary>
		public string DataType { get; set; }

		/// <summary>
		/// List of languages.
		/// </summary>
		public IReadOnlyList<string> Languages { get; set; }

		/// <summary>
		/// List of reference supersets.
		/// </summary>
		public IReadOnlyList<string> ReferenceSupersets { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(ReverseInterlinearDetailsDto other)
		{
			return other != null &&
				AssociatedResourceId == other.AssociatedResourceId &&
				SourceTextResourceId == other.SourceTextResourceId &&
				DataType == other.DataType &&
				ServiceDataUtility.AreEquivalentFieldValues(Languages, other.Languages) &&
				ServiceDataUtility.AreEquivalentFieldValues(ReferenceSupersets, other.ReferenceSupersets);
		}
	}
}
