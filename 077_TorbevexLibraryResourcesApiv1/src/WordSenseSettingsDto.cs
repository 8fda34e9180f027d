using System.CodeDom.Compiler;
using Newtonsoft.Json;

// ReSharper disable all
#pragma warning disable 1591

namespace Torbevex.LibraryResourcesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class WordSenseSettingsDto : Facility.Core.ServiceDto<WordSenseSettingsDto>
	{
		public WordSenseSettingsDto()
		{
		}

		public bool? PartOfSpeechField { get; set; }
		public bool? PartOfSpeechLabelField { get; set; }
		public bool? LouwNidaReferenceField { get; set; }
		public WordSenseChildSensesSettingsDto ChildSensesSettings { get; set; }

		public override bool IsEquivalentTo(WordSenseSettingsDto other)
		{
			if (other != null
				&& PartOfSpeechField == other.PartOfSpeechField
				&& PartOfSpeechLabelField == other.PartOfSpeechLabelField
				&& LouwNidaReferenceField == other.LouwNidaReferenceField
				&& Facility.Core.ServiceDataUtility.AreEquivalentDtos(ChildSensesSettings, other.ChildSensesSettings))
			{
				return true;
			}

			return false;
		}
	}
}
