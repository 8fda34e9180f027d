/*
 * Mutable set of template details, filled by assigning properties: identity and version, display
 * text and thumbnail, language, scheduling defaults, classification, and lists of references,
 * requirements, suggested resources, entries and session divisions. Nothing is validated, so any
 * property may be left null or zero.
 */
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.Utility;
using Torbevex.GuidedLearningApi.v1;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed class GuidedLearningTemplateData
	{
		public string Token { get; set; }

		public string Version { get; set; }

		public string ResourceId { get; set; }

		public GuidedLearningThumbnailImageData ThumbnailImage { get; set; }

		public string ThumbnailImageUrl { get; set; }

		public LanguageName Language { get; set; }

		public string Title { get; set; }

		public ReadOnlyCollection<string> Authors { get; set; }

		public int DefaultSessionsCount { get; set; }

		public int? AverageSessionMinutes { get; set; }

		public GuidedLearningPlanScheduleSettings DefaultScheduleSettings { get; set; }

		public ReadOnlyCollection<RichTextElement> Description { get; set; }

		/// <summary>
		/// Nullable like AverageSessionMinutes, so an absent kind or level stays distinct from
		/// every enum value.
		/// </summary>
		public GuidedLearningTemplateKind? Kind { get; set; }

		public GuidedLearningTemplateLevel? Level { get; set; }

		public ReadOnlyCollection<DataTypeReference> References { get; set; }

		public ReadOnlyCollection<GuidedLearningTemplateRequirement> Requirements { get; set; }

		public ReadOnlyCollection<GuidedLearningSuggestedResource> SuggestedResources { get; set; }

		public ReadOnlyCollection<GuidedLearningTemplateEntry> Entries { get; set; }

		public ReadOnlyCollection<GuidedLearningTemplateSessionDivisionData> PossibleSessionDivisions { get; set; }
	}
}
