using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Json;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// Specifies detail settings for resources.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class ResourceDetailsSettingsDto : ServiceDto<ResourceDetailsSettingsDto>
	{
		/// <summary>
		/// Constructs an instance of <see cref="ResourceDetailsSettingsDto"/>.
		/// </summary>
		public ResourceDetailsSettingsDto() {}

		/// <summary>
		/// Whether or not the resource has indexed fields.
		/// </summary>
		public bool? IndexedFields { get; set; }

		/// <summary>
		/// Whether or not the resource has dynamic translations.
		/// </summary>
		public bool? DynamicTranslationsField { get; set; }

		/// <summary>
		/// Whether or not the resource has milestone indexes.
		/// </summary>
		public bool? MilestoneIndexesField { get; set; }

		/// <summary>
		/// Whether or not the resource has display features.
		/// </summary>
		public bool? DisplayFeaturesField { get; set; }

		/// <summary>
		/// Whether or not the resource has word number corpora.
		/// </summary>
		public bool? WordNumberCorporaField { get; set; }

		/// <summary>
		/// Whether or not the resource has reverse interlinear details.
		/// </summary>
		public bool? ReverseInterlinearDetailsField { get; set; }

		/// <summary>
		/// Settings for reverse interlinears.
		/// </summary>
		public ResourceSettingsDto ReverseInterlinearsSettings { get; set; }

		/// <inheritdoc/>
		public override bool IsEquivalentTo(ResourceDetailsSettingsDto other)
		{
			if (other == null)
				return false;
			if (IndexedFields != other.IndexedFields)
				return false;
			if (DynamicTranslationsField != other.DynamicTranslationsField)
				return false;
			if (MilestoneIndexesField != other.MilestoneIndexesField)
				return false;
			if (DisplayFeaturesField != other.DisplayFeaturesField)
				return false;
			if (WordNumberCorporaField != other.WordNumberCorporaField)
				return false;
			if (ReverseInterlinearDetailsField != other.ReverseInterlinearDetailsField)
				return false;
			if (!ServiceDataUtility.AreEquivalentDtos(ReverseInterlinearsSettings, other.ReverseInterlinearsSettings))
				return false;

			return true;
		}
	}
}
