using System.Linq;
using Facility.Core;
using Torbevex.LibraryResourcesApi.v1;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A request to retrieve pronunciations.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetPronunciationsRequestDto : ServiceDto<GetPronunciationsRequestDto>
	{
		/// <summary>
		/// Constructs an instance of the <see cref="GetPronunciationsRequestDto"/> class.
		/// </summary>
		public GetPronunciationsRequestDto()
		{
		}

		/// <summary>
		/// The resource to get the pronunciations from.
		/// </summary>
		public ResourceIdDto Resource { get; set; }

		/// <summary>
		/// Useful settings associated with the retrieved pronunciations, possibly affecting their appearance.
		/// </summary>
		public PronunciationSettingsDto Settings { get; set; }

		/// <summary>
		/// The title filter.
		/// </summary>
		public string TitleFilter { get; set; }

		/// <summary>
		/// The maximum number of items to return.
		/// </summary>
		public int? Limit { get; set; }

		/// <summary>
		/// The index of the first item to return based on the sorted order.
		/// </summary>
		public int? Offset { get; set; }

		/// <summary>
		/// Include the total number of matching items in the response.
		/// </summary>
		public bool? TotalField { get; set; }

		/// <summary>
		/// Returns true if the specified DTO is equivalent to this one.
		/// </summary>
		public override bool IsEquivalentTo(GetPronunciationsRequestDto other)
		{
			// TitleFilter uses ordinal string equality, so filters differing only in case are not
			// equivalent, and a null filter differs from an empty one. Limit, Offset and the
			// TotalField flag use lifted nullable equality, so unset never equals zero or false.
			return other is object && ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource) && ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings) && TitleFilter == other.TitleFilter && Limit == other.Limit && Offset == other.Offset && TotalField == other.TotalField;
		}
	}
}
