#pragma warning disable 1591

namespace Torbevex.LibraryResourcesApi.v1
{
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class MilestoneIdDto : Facility.Core.ServiceDto<MilestoneIdDto>
	{
		public MilestoneIdDto()
		{
		}

		public ResourceIdDto Resource { get; set; }

		public string Id { get; set; }

		public MilestoneQueryDto Query { get; set; }

		public MilestoneIndexFilterDto IndexFilter { get; set; }

		public SpecialMilestone? Special { get; set; }

		public bool? IncludeSeries { get; set; }

		public TextRangeIdDto TextRange { get; set; }

		public bool? RequireStart { get; set; }

		public bool? RequireEnd { get; set; }

		public override bool IsEquivalentTo(MilestoneIdDto other)
		{
			return other != null
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource)
				 && Id == other.Id
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(Query, other.Query)
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(IndexFilter, other.IndexFilter)
				 && Special == other.Special
				 && IncludeSeries == other.IncludeSeries
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(TextRange, other.TextRange)
				 && RequireStart == other.RequireStart
				 && RequireEnd == other.RequireEnd
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class MilestoneIndexDto : Facility.Core.ServiceDto<MilestoneIndexDto>
	{
		public MilestoneIndexDto()
		{
		}

		public string Name { get; set; }

		public string DataTypeName { get; set; }

		public string HeadwordLanguage { get; set; }

		public override bool IsEquivalentTo(MilestoneIndexDto other)
		{
			return other != null
				 && Name == other.Name
				 && DataTypeName == other.DataTypeName
				 && HeadwordLanguage == other.HeadwordLanguage
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class MilestoneIndexFilterDto : Facility.Core.ServiceDto<MilestoneIndexFilterDto>
	{
		public MilestoneIndexFilterDto()
		{
		}

		public string Name { get; set; }
		public string DataTypeName { get; set; }
		public string HeadwordLanguage { get; set; }
		public System.Collections.Generic.IReadOnlyList<string> Names { get; set; }
		public System.Collections.Generic.IReadOnlyList<string> DataTypeNames { get; set; }
		public System.Collections.Generic.IReadOnlyList<string> HeadwordLanguages { get; set; }
		public bool? OnlyReferences { get; set; }
		public bool? OnlyHeadwords { get; set; }
		public bool? NotGeneric { get; set; }
		public bool? NotHidden { get; set; }
		public bool? OnlyVersified { get; set; }
		public bool? OnlyCanParse { get; set; }
		public System.Collections.Generic.IReadOnlyList<string> NotDataTypeNames { get; set; }
		public System.Collections.Generic.IReadOnlyList<string> NotHeadwordLanguages { get; set; }

		public override bool IsEquivalentTo(MilestoneIndexFilterDto other)
		{
			return other != null
				 && Name == other.Name
				 && DataTypeName == other.DataTypeName
				 && HeadwordLanguage == other.HeadwordLanguage
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Names, other.Names)
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(DataTypeNames, other.DataTypeNames)
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(HeadwordLanguages, other.HeadwordLanguages)
				 && OnlyReferences == other.OnlyReferences
				 && OnlyHeadwords == other.OnlyHeadwords
				 && NotGeneric == other.NotGeneric
				 && NotHidden == other.NotHidden
				 && OnlyVersified == other.OnlyVersified
				 && OnlyCanParse == other.OnlyCanParse
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(NotDataTypeNames, other.NotDataTypeNames)
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(NotHeadwordLanguages, other.NotHeadwordLanguages)
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class MilestonePromptDto : Facility.Core.ServiceDto<MilestonePromptDto>
	{
		public MilestonePromptDto()
		{
		}

		public string Text { get; set; }

		public string Language { get; set; }

		public string ContextReference { get; set; }

		public override bool IsEquivalentTo(MilestonePromptDto other)
		{
			return other != null
				 && Text == other.Text
				 && Language == other.Language
				 && ContextReference == other.ContextReference
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class MilestoneQueryDto : Facility.Core.ServiceDto<MilestoneQueryDto>
	{
		public MilestoneQueryDto()
		{
		}

		public string Reference { get; set; }

		public string Headword { get; set; }

		public string HeadwordLanguage { get; set; }

		public bool? AllowFallback { get; set; }

		public MilestoneQueryResourceFilterDto ResourceFilter { get; set; }

		public string OverrideReference { get; set; }

		public bool? FirstOnly { get; set; }

		public override bool IsEquivalentTo(MilestoneQueryDto other)
		{
			return other != null
				 && Reference == other.Reference
				 && Headword == other.Headword
				 && HeadwordLanguage == other.HeadwordLanguage
				 && AllowFallback == other.AllowFallback
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(ResourceFilter, other.ResourceFilter)
				 && OverrideReference == other.OverrideReference
				 && FirstOnly == other.FirstOnly
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class MilestoneQueryResourceFilterDto : Facility.Core.ServiceDto<MilestoneQueryResourceFilterDto>
	{
		public MilestoneQueryResourceFilterDto()
		{
		}

		public System.Collections.Generic.IReadOnlyList<string> ResourceIds { get; set; }

		public string QueryString { get; set; }

		public string ResourceType { get; set; }

		public System.Collections.Generic.IReadOnlyList<string> ResourceTypes { get; set; }

		public string Series { get; set; }

		public string Trait { get; set; }

		public System.Collections.Generic.IReadOnlyList<string> AnyOfTraits { get; set; }

		public string UserTag { get; set; }

		public double? UserRating { get; set; }

		public System.Collections.Generic.IReadOnlyList<MilestoneQueryResourceFilterDto> IncludedFilters { get; set; }

		public System.Collections.Generic.IReadOnlyList<MilestoneQueryResourceFilterDto> ExcludedFilters { get; set; }

		public bool? PublicOnly { get; set; }

		public override bool IsEquivalentTo(MilestoneQueryResourceFilterDto other)
		{
			return other != null
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(ResourceIds, other.ResourceIds)
				 && QueryString == other.QueryString
				 && ResourceType == other.ResourceType
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(ResourceTypes, other.ResourceTypes)
				 && Series == other.Series
				 && Trait == other.Trait
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(AnyOfTraits, other.AnyOfTraits)
				 && UserTag == other.UserTag
				 && UserRating == other.UserRating
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(IncludedFilters, other.IncludedFilters)
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(ExcludedFilters, other.ExcludedFilters)
				 && PublicOnly == other.PublicOnly
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class MilestoneSettingsDto : Facility.Core.ServiceDto<MilestoneSettingsDto>
	{
		public MilestoneSettingsDto()
		{
		}

		public TextRangeSettingsDto TextRangeSettings { get; set; }

		public bool? ReferencesField { get; set; }

		public bool? HeadwordsField { get; set; }

		public bool? IndexField { get; set; }

		public bool? ReferenceField { get; set; }

		public bool? HeadwordField { get; set; }

		public override bool IsEquivalentTo(MilestoneSettingsDto other)
		{
			return other != null
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(TextRangeSettings, other.TextRangeSettings)
				 && ReferencesField == other.ReferencesField
				 && HeadwordsField == other.HeadwordsField
				 && IndexField == other.IndexField
				 && ReferenceField == other.ReferenceField
				 && HeadwordField == other.HeadwordField
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NamedTextDto : Facility.Core.ServiceDto<NamedTextDto>
	{
		public NamedTextDto()
		{
		}

		public string Type { get; set; }

		public override bool IsEquivalentTo(NamedTextDto other)
		{
			return other != null
				 && Type == other.Type
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NamedTextSettingsDto : Facility.Core.ServiceDto<NamedTextSettingsDto>
	{
		public NamedTextSettingsDto()
		{
		}

		public bool? TypeField { get; set; }

		public override bool IsEquivalentTo(NamedTextSettingsDto other)
		{
			return other != null
				 && TypeField == other.TypeField
				;
		}
	}

	internal static class OurUtility
	{
		public static System.Collections.ObjectModel.ReadOnlyCollection<T> ToReadOnlyCollection<T>(this System.Collections.Generic.IEnumerable<T> seq) =>
			seq as System.Collections.ObjectModel.ReadOnlyCollection<T> ?? new System.Collections.ObjectModel.ReadOnlyCollection<T>(seq as System.Collections.Generic.IList<T> ?? System.Linq.Enumerable.ToList(seq));
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class PositionDto : Facility.Core.ServiceDto<PositionDto>
	{
		public PositionDto()
		{
		}

		public int? IndexedOffset { get; set; }

		public ResourceIdDto Resource { get; set; }

		public string Saved { get; set; }

		public ArticleDto Article { get; set; }

		public BaggageDto MediaBaggage { get; set; }

		public override bool IsEquivalentTo(PositionDto other)
		{
			return other != null
				 && IndexedOffset == other.IndexedOffset
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource)
				 && Saved == other.Saved
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(Article, other.Article)
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(MediaBaggage, other.MediaBaggage)
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class PositionGroupDto : Facility.Core.ServiceDto<PositionGroupDto>
	{
		public PositionGroupDto()
		{
		}

		public ResourceIdDto Resource { get; set; }

		public System.Collections.Generic.IReadOnlyList<PositionDto> Items { get; set; }

		public int? Total { get; set; }

		public override bool IsEquivalentTo(PositionGroupDto other)
		{
			return other != null
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource)
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items)
				 && Total == other.Total
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class PositionGroupSettingsDto : Facility.Core.ServiceDto<PositionGroupSettingsDto>
	{
		public PositionGroupSettingsDto()
		{
		}

		public int? Limit { get; set; }

		public int? Offset { get; set; }

		public PositionSettingsDto Settings { get; set; }

		public bool? TotalField { get; set; }

		public override bool IsEquivalentTo(PositionGroupSettingsDto other)
		{
			return other != null
				 && Limit == other.Limit
				 && Offset == other.Offset
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings)
				 && TotalField == other.TotalField
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class PositionGroupsSettingsDto : Facility.Core.ServiceDto<PositionGroupsSettingsDto>
	{
		public PositionGroupsSettingsDto()
		{
		}

		public int? Limit { get; set; }

		public int? Offset { get; set; }

		public PositionGroupSettingsDto Settings { get; set; }

		public System.Collections.Generic.IReadOnlyList<string> ResourceIds { get; set; }

		public override bool IsEquivalentTo(PositionGroupsSettingsDto other)
		{
			return other != null
				 && Limit == other.Limit
				 && Offset == other.Offset
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings)
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(ResourceIds, other.ResourceIds)
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class PositionIdDto : Facility.Core.ServiceDto<PositionIdDto>
	{
		public PositionIdDto()
		{
		}

		public ResourceIdDto Resource { get; set; }

		public int? IndexedOffset { get; set; }

		public string Saved { get; set; }

		public ArticleIdDto Article { get; set; }

		public TextRangeIdDto TextRange { get; set; }

		public MilestoneIdDto Milestone { get; set; }

		public string IndexedArticleName { get; set; }

		public string IndexedVersion { get; set; }

		public override bool IsEquivalentTo(PositionIdDto other)
		{
			return other != null
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource)
				 && IndexedOffset == other.IndexedOffset
				 && Saved == other.Saved
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(Article, other.Article)
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(TextRange, other.TextRange)
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(Milestone, other.Milestone)
				 && IndexedArticleName == other.IndexedArticleName
				 && IndexedVersion == other.IndexedVersion
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class PositionSettingsDto : Facility.Core.ServiceDto<PositionSettingsDto>
	{
		public PositionSettingsDto()
		{
		}

		public bool? SavedField { get; set; }

		public ArticleSettingsDto ArticleSettings { get; set; }

		public BaggageSettingsDto MediaBaggageSettings { get; set; }

		public override bool IsEquivalentTo(PositionSettingsDto other)
		{
			return other != null
				 && SavedField == other.SavedField
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(ArticleSettings, other.ArticleSettings)
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(MediaBaggageSettings, other.MediaBaggageSettings)
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class PreachingThemeDto : Facility.Core.ServiceDto<PreachingThemeDto>
	{
		public PreachingThemeDto()
		{
		}

		public System.Collections.Generic.IReadOnlyList<string> KeyVerses { get; set; }

		public System.Collections.Generic.IReadOnlyList<string> Pericopes { get; set; }

		public System.Collections.Generic.IReadOnlyList<string> Concepts { get; set; }

		public System.Collections.Generic.IReadOnlyList<string> AlternateTerms { get; set; }

		public System.Collections.Generic.IReadOnlyList<PositionGroupDto> PositionGroups { get; set; }

		public override bool IsEquivalentTo(PreachingThemeDto other)
		{
			return other != null
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(KeyVerses, other.KeyVerses)
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Pericopes, other.Pericopes)
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Concepts, other.Concepts)
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(AlternateTerms, other.AlternateTerms)
				 && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(PositionGroups, other.PositionGroups)
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class PreachingThemeSettingsDto : Facility.Core.ServiceDto<PreachingThemeSettingsDto>
	{
		public PreachingThemeSettingsDto()
		{
		}

		public bool? KeyVersesField { get; set; }

		public bool? PericopesField { get; set; }

		public bool? ConceptsField { get; set; }

		public bool? AlternateTermsField { get; set; }

		public PositionGroupsSettingsDto PositionGroupsSettings { get; set; }

		public override bool IsEquivalentTo(PreachingThemeSettingsDto other)
		{
			return other != null
				 && KeyVersesField == other.KeyVersesField
				 && PericopesField == other.PericopesField
				 && ConceptsField == other.ConceptsField
				 && AlternateTermsField == other.AlternateTermsField
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(PositionGroupsSettings, other.PositionGroupsSettings)
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class PronunciationDto : Facility.Core.ServiceDto<PronunciationDto>
	{
		public PronunciationDto()
		{
		}

		public string Reference { get; set; }

		public string Title { get; set; }

		public string BaggagePath { get; set; }

		public override bool IsEquivalentTo(PronunciationDto other)
		{
			return other != null
				 && Reference == other.Reference
				 && Title == other.Title
				 && BaggagePath == other.BaggagePath
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class PronunciationSettingsDto : Facility.Core.ServiceDto<PronunciationSettingsDto>
	{
		public PronunciationSettingsDto()
		{
		}

		public string UserLanguage { get; set; }

		public override bool IsEquivalentTo(PronunciationSettingsDto other)
		{
			return other != null
				 && UserLanguage == other.UserLanguage
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class PronunciationsResourceDto : Facility.Core.ServiceDto<PronunciationsResourceDto>
	{
		public PronunciationsResourceDto()
		{
		}

		public ResourceIdDto Resource { get; set; }

		public string Title { get; set; }

		public string Language { get; set; }
		public string Analysis { get; set; }

		public string Corpus { get; set; }

		public string Variant { get; set; }

		public string AboutRichText { get; set; }

		public override bool IsEquivalentTo(PronunciationsResourceDto other)
		{
			return other != null
				 && Facility.Core.ServiceDataUtility.AreEquivalentDtos(Resource, other.Resource)
				 && Title == other.Title
				 && Language == other.Language
				 && Analysis == other.Analysis
				 && Corpus == other.Corpus
				 && Variant == other.Variant
				 && AboutRichText == other.AboutRichText
				;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class PronunciationsResourceSettingsDto : Facility.Core.ServiceDto<PronunciationsResourceSettingsDto>
	{
		public PronunciationsResourceSettingsDto()
		{
		}

		public bool? AboutRichTextField { get; set; }

		public string UserLanguage { get; set; }

		public override bool IsEquivalentTo(PronunciationsResourceSettingsDto other)
		{
			return other != null
				 && AboutRichTextField == other.AboutRichTextField
				 && UserLanguage == other.UserLanguage
				;
		}
	}
}
