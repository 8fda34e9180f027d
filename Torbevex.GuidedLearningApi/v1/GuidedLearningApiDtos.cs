// The guided learning API's data transfer objects (Torbevex.GuidedLearningApi.v1), written from their callers in 018.
using System;
using System.Collections.Generic;
using Facility.Core;

#pragma warning disable 1591

namespace Torbevex.GuidedLearningApi.v1
{
	/// <summary>
	/// A course template: its metadata, requirements and entries (headings and screens).
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateDto : ServiceDto<GuidedLearningTemplateDto>
	{
		public string Token { get; set; }
		public string Version { get; set; }
		public string Language { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public GuidedLearningTemplateKind? Kind { get; set; }
		public GuidedLearningTemplateLevel? Level { get; set; }
		public string ResourceId { get; set; }
		public string ThumbnailImageUrl { get; set; }
		public int? AverageSessionMinutes { get; set; }
		public bool? IsRecommended { get; set; }
		public IReadOnlyList<string> Authors { get; set; }
		public IReadOnlyList<string> AssociatedResourceIds { get; set; }
		public IReadOnlyList<string> References { get; set; }
		public GuidedLearningTemplateSessionRecurrenceDto SessionRecurrence { get; set; }
		public IReadOnlyList<GuidedLearningTemplateSessionDivisionDto> SessionDivisions { get; set; }
		public IReadOnlyList<GuidedLearningTemplateRequirementDto> Requirements { get; set; }
		public IReadOnlyList<GuidedLearningTemplateEntryDto> Entries { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateDto other)
		{
			return other != null
				&& Token == other.Token
				&& Version == other.Version
				&& Language == other.Language
				&& Title == other.Title
				&& Description == other.Description
				&& Kind == other.Kind
				&& Level == other.Level
				&& ResourceId == other.ResourceId
				&& ThumbnailImageUrl == other.ThumbnailImageUrl
				&& AverageSessionMinutes == other.AverageSessionMinutes
				&& IsRecommended == other.IsRecommended
				&& ServiceDataUtility.AreEquivalentFieldValues(Authors, other.Authors)
				&& ServiceDataUtility.AreEquivalentFieldValues(AssociatedResourceIds, other.AssociatedResourceIds)
				&& ServiceDataUtility.AreEquivalentFieldValues(References, other.References)
				&& ServiceDataUtility.AreEquivalentFieldValues(SessionRecurrence, other.SessionRecurrence)
				&& ServiceDataUtility.AreEquivalentFieldValues(SessionDivisions, other.SessionDivisions)
				&& ServiceDataUtility.AreEquivalentFieldValues(Requirements, other.Requirements)
				&& ServiceDataUtility.AreEquivalentFieldValues(Entries, other.Entries);
		}
	}

	/// <summary>
	/// The default recurrence of a template's sessions; Daily or Weekly is set as Kind says.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateSessionRecurrenceDto : ServiceDto<GuidedLearningTemplateSessionRecurrenceDto>
	{
		public GuidedLearningTemplateSessionRecurrenceKind? Kind { get; set; }
		public GuidedLearningTemplateDailySessionRecurrenceDto Daily { get; set; }
		public GuidedLearningTemplateWeeklySessionRecurrenceDto Weekly { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateSessionRecurrenceDto other)
		{
			return other != null
				&& Kind == other.Kind
				&& ServiceDataUtility.AreEquivalentFieldValues(Daily, other.Daily)
				&& ServiceDataUtility.AreEquivalentFieldValues(Weekly, other.Weekly);
		}
	}

	/// <summary>
	/// A daily recurrence: the days skipped between sessions.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateDailySessionRecurrenceDto : ServiceDto<GuidedLearningTemplateDailySessionRecurrenceDto>
	{
		public int? Skip { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateDailySessionRecurrenceDto other)
		{
			return other != null
				&& Skip == other.Skip;
		}
	}

	/// <summary>
	/// A weekly recurrence: the weeks skipped and the days of the week with a session.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateWeeklySessionRecurrenceDto : ServiceDto<GuidedLearningTemplateWeeklySessionRecurrenceDto>
	{
		public int? Skip { get; set; }
		public IReadOnlyList<DayOfWeek> Days { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateWeeklySessionRecurrenceDto other)
		{
			return other != null
				&& Skip == other.Skip
				&& ServiceDataUtility.AreEquivalentFieldValues(Days, other.Days);
		}
	}

	/// <summary>
	/// A division of the screens into sessions: the index of each session's first screen.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateSessionDivisionDto : ServiceDto<GuidedLearningTemplateSessionDivisionDto>
	{
		public IReadOnlyList<int> ScreenIndexes { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateSessionDivisionDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(ScreenIndexes, other.ScreenIndexes);
		}
	}

	/// <summary>
	/// A requirement of a template; Command, Reference or Resource is set as Kind says.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateRequirementDto : ServiceDto<GuidedLearningTemplateRequirementDto>
	{
		public GuidedLearningTemplateRequirementKind? Kind { get; set; }
		public GuidedLearningTemplateRequirementCommandDto Command { get; set; }
		public GuidedLearningTemplateRequirementReferenceDto Reference { get; set; }
		public GuidedLearningTemplateRequirementResourceDto Resource { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateRequirementDto other)
		{
			return other != null
				&& Kind == other.Kind
				&& ServiceDataUtility.AreEquivalentFieldValues(Command, other.Command)
				&& ServiceDataUtility.AreEquivalentFieldValues(Reference, other.Reference)
				&& ServiceDataUtility.AreEquivalentFieldValues(Resource, other.Resource);
		}
	}

	/// <summary>
	/// A command that must be able to run.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateRequirementCommandDto : ServiceDto<GuidedLearningTemplateRequirementCommandDto>
	{
		public string Title { get; set; }
		public string Value { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateRequirementCommandDto other)
		{
			return other != null
				&& Title == other.Title
				&& Value == other.Value;
		}
	}

	/// <summary>
	/// A reference that a resource in the language must cover.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateRequirementReferenceDto : ServiceDto<GuidedLearningTemplateRequirementReferenceDto>
	{
		public string Title { get; set; }
		public string Language { get; set; }
		public IReadOnlyList<string> ReferenceSupersets { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateRequirementReferenceDto other)
		{
			return other != null
				&& Title == other.Title
				&& Language == other.Language
				&& ServiceDataUtility.AreEquivalentFieldValues(ReferenceSupersets, other.ReferenceSupersets);
		}
	}

	/// <summary>
	/// A resource that must be available.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateRequirementResourceDto : ServiceDto<GuidedLearningTemplateRequirementResourceDto>
	{
		public string Title { get; set; }
		public string ResourceId { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateRequirementResourceDto other)
		{
			return other != null
				&& Title == other.Title
				&& ResourceId == other.ResourceId;
		}
	}

	/// <summary>
	/// An entry of a template: a heading or a screen, as Kind says.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateEntryDto : ServiceDto<GuidedLearningTemplateEntryDto>
	{
		public GuidedLearningTemplateEntryKind? Kind { get; set; }
		public GuidedLearningTemplateHeadingDto Heading { get; set; }
		public GuidedLearningTemplateScreenDto Screen { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateEntryDto other)
		{
			return other != null
				&& Kind == other.Kind
				&& ServiceDataUtility.AreEquivalentFieldValues(Heading, other.Heading)
				&& ServiceDataUtility.AreEquivalentFieldValues(Screen, other.Screen);
		}
	}

	/// <summary>
	/// A heading and its child entries.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateHeadingDto : ServiceDto<GuidedLearningTemplateHeadingDto>
	{
		public string Title { get; set; }
		public IReadOnlyList<GuidedLearningTemplateEntryDto> Entries { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateHeadingDto other)
		{
			return other != null
				&& Title == other.Title
				&& ServiceDataUtility.AreEquivalentFieldValues(Entries, other.Entries);
		}
	}

	/// <summary>
	/// A screen; the part for its Kind is set.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateScreenDto : ServiceDto<GuidedLearningTemplateScreenDto>
	{
		public string Title { get; set; }
		public GuidedLearningTemplateScreenKind? Kind { get; set; }
		public string Category { get; set; }
		public GuidedLearningTemplateScreenTextRangeDto TextRange { get; set; }
		public GuidedLearningTemplateScreenReferenceDto Reference { get; set; }
		public GuidedLearningTemplateScreenVideoDto Video { get; set; }
		public GuidedLearningTemplateScreenCommandDto Command { get; set; }
		public GuidedLearningTemplateScreenWebDto Web { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateScreenDto other)
		{
			return other != null
				&& Title == other.Title
				&& Kind == other.Kind
				&& Category == other.Category
				&& ServiceDataUtility.AreEquivalentFieldValues(TextRange, other.TextRange)
				&& ServiceDataUtility.AreEquivalentFieldValues(Reference, other.Reference)
				&& ServiceDataUtility.AreEquivalentFieldValues(Video, other.Video)
				&& ServiceDataUtility.AreEquivalentFieldValues(Command, other.Command)
				&& ServiceDataUtility.AreEquivalentFieldValues(Web, other.Web);
		}
	}

	/// <summary>
	/// A saved text range of a resource.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateScreenTextRangeDto : ServiceDto<GuidedLearningTemplateScreenTextRangeDto>
	{
		public string ResourceId { get; set; }
		public string Saved { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateScreenTextRangeDto other)
		{
			return other != null
				&& ResourceId == other.ResourceId
				&& Saved == other.Saved;
		}
	}

	/// <summary>
	/// A reference in a resource.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateScreenReferenceDto : ServiceDto<GuidedLearningTemplateScreenReferenceDto>
	{
		public string ResourceId { get; set; }
		public string Raw { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateScreenReferenceDto other)
		{
			return other != null
				&& ResourceId == other.ResourceId
				&& Raw == other.Raw;
		}
	}

	/// <summary>
	/// A video and its page.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateScreenVideoDto : ServiceDto<GuidedLearningTemplateScreenVideoDto>
	{
		public string PageUrl { get; set; }
		public string VideoUrl { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateScreenVideoDto other)
		{
			return other != null
				&& PageUrl == other.PageUrl
				&& VideoUrl == other.VideoUrl;
		}
	}

	/// <summary>
	/// A command screen.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateScreenCommandDto : ServiceDto<GuidedLearningTemplateScreenCommandDto>
	{
		public string Value { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateScreenCommandDto other)
		{
			return other != null
				&& Value == other.Value;
		}
	}

	/// <summary>
	/// A web page screen.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GuidedLearningTemplateScreenWebDto : ServiceDto<GuidedLearningTemplateScreenWebDto>
	{
		public string Url { get; set; }

		public override bool IsEquivalentTo(GuidedLearningTemplateScreenWebDto other)
		{
			return other != null
				&& Url == other.Url;
		}
	}

	/// <summary>
	/// Request for a page of templates: the first page (with the ETag the client has), or the next page by its continuation token; Tokens (comma-separated) limits the templates.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetTemplatesRequestDto : ServiceDto<GetTemplatesRequestDto>
	{
		public string IfNoneMatch { get; set; }
		public string Next { get; set; }
		public int? Limit { get; set; }
		public string Tokens { get; set; }

		public override bool IsEquivalentTo(GetTemplatesRequestDto other)
		{
			return other != null
				&& IfNoneMatch == other.IfNoneMatch
				&& Next == other.Next
				&& Limit == other.Limit
				&& Tokens == other.Tokens;
		}
	}

	/// <summary>
	/// A page of templates with the ETag of the whole set, the continuation token of the next page (null on the last), or NotModified when the client's ETag is current.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetTemplatesResponseDto : ServiceDto<GetTemplatesResponseDto>
	{
		public IReadOnlyList<GuidedLearningTemplateDto> Templates { get; set; }
		public string Next { get; set; }
		public string ETag { get; set; }
		public bool? NotModified { get; set; }

		public override bool IsEquivalentTo(GetTemplatesResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Templates, other.Templates)
				&& Next == other.Next
				&& ETag == other.ETag
				&& NotModified == other.NotModified;
		}
	}

	/// <summary>
	/// Request for one version of a template (the current one if Version is null).
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetTemplateRequestDto : ServiceDto<GetTemplateRequestDto>
	{
		public string Token { get; set; }
		public string Version { get; set; }

		public override bool IsEquivalentTo(GetTemplateRequestDto other)
		{
			return other != null
				&& Token == other.Token
				&& Version == other.Version;
		}
	}

	/// <summary>
	/// The template.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetTemplateResponseDto : ServiceDto<GetTemplateResponseDto>
	{
		public GuidedLearningTemplateDto Template { get; set; }

		public override bool IsEquivalentTo(GetTemplateResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Template, other.Template);
		}
	}
}
