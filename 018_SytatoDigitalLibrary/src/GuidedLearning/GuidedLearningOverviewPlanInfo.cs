/*
 * Holds one immutable entry of the plan overview, which can be a started plan, a completed plan or
 * a template. Each static factory checks its required arguments for null and calls the private
 * constructor for its kind, and that constructor sets Kind. Members that belong to another kind
 * keep their defaults: null, false or 0. MatchesFilter does a case-insensitive substring search
 * over the title, the plain-text description and the authors, using the given culture's comparison
 * rules.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Torbevex.GuidedLearningApi.v1;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	/// <summary>
	/// Information about a plan in the overview space.
	/// </summary>
	public sealed class GuidedLearningOverviewPlanInfo
	{
		/// <summary>
		/// Creates a started plan.
		/// </summary>
		public static GuidedLearningOverviewPlanInfo CreateStarted(string planId, DateTimeOffset lastModified,
			GuidedLearningThumbnailImageData thumbnailImage, LanguageName language, string title, ReadOnlyCollection<string> authors,
			ReadOnlyCollection<RichTextElement> description,
			GuidedLearningTemplateKind? templateKind, GuidedLearningTemplateLevel? templateLevel,
			ReadOnlyCollection<DataTypeReference> references, ReadOnlyCollection<bool> completedScreens,
			ReadOnlyCollection<GuidedLearningPlanSessionInfo> sessions, bool isBehind, string thumbnailImageUrl = null)
		{
			// Description and thumbnailImage are not checked and may be null. MatchesFilter skips
			// a null description.
			if (planId == null)
				throw new ArgumentNullException(nameof(planId));
			if (title == null)
				throw new ArgumentNullException(nameof(title));
			if (authors == null)
				throw new ArgumentNullException(nameof(authors));
			if (references == null)
				throw new ArgumentNullException(nameof(references));
			if (completedScreens == null)
				throw new ArgumentNullException(nameof(completedScreens));
			if (sessions == null)
				throw new ArgumentNullException(nameof(sessions));

			// This overload has no template token, so TemplateToken stays null. The 15-argument
			// constructor sets Kind to StartedPlan.
			return new GuidedLearningOverviewPlanInfo(planId, null, lastModified, thumbnailImage, thumbnailImageUrl, language, title, authors, description, templateKind,
				templateLevel, references, completedScreens, sessions, isBehind);
		}

		/// <summary>
		/// Same as the overload above, except that a template token is required and stored.
		/// </summary>
		public static GuidedLearningOverviewPlanInfo CreateStarted(string planId, string templateToken, DateTimeOffset lastModified,
			GuidedLearningThumbnailImageData thumbnailImage, LanguageName language, string title, ReadOnlyCollection<string> authors,
			ReadOnlyCollection<RichTextElement> description,
			GuidedLearningTemplateKind? templateKind, GuidedLearningTemplateLevel? templateLevel,
			ReadOnlyCollection<DataTypeReference> references, ReadOnlyCollection<bool> completedScreens,
			ReadOnlyCollection<GuidedLearningPlanSessionInfo> sessions, bool isBehind, string thumbnailImageUrl = null)
		{
			if (planId == null)
				throw new ArgumentNullException(nameof(planId));
			if (templateToken == null)
				throw new ArgumentNullException(nameof(templateToken));
			if (title == null)
				throw new ArgumentNullException(nameof(title));
			if (authors == null)
				throw new ArgumentNullException(nameof(authors));
			if (references == null)
				throw new ArgumentNullException(nameof(references));
			if (completedScreens == null)
				throw new ArgumentNullException(nameof(completedScreens));
			if (sessions == null)
				throw new ArgumentNullException(nameof(sessions));

			return new GuidedLearningOverviewPlanInfo(planId, templateToken, lastModified, thumbnailImage, thumbnailImageUrl, language, title, authors,
				description, templateKind, templateLevel, references, completedScreens, sessions, isBehind);
		}

		/// <summary>
		/// A completed plan takes no completed screens, sessions or behind flag. CompletedScreens
		/// and Sessions stay null, and IsBehind stays false.
		/// </summary>
		public static GuidedLearningOverviewPlanInfo CreateCompleted(string planId, DateTimeOffset lastModified,
			GuidedLearningThumbnailImageData thumbnailImage, LanguageName language, string title, ReadOnlyCollection<string> authors,
			ReadOnlyCollection<RichTextElement> description,
			GuidedLearningTemplateKind? templateKind, GuidedLearningTemplateLevel? templateLevel,
			ReadOnlyCollection<DataTypeReference> references, string thumbnailImageUrl = null)
		{
			if (planId == null)
				throw new ArgumentNullException(nameof(planId));
			if (title == null)
				throw new ArgumentNullException(nameof(title));
			if (authors == null)
				throw new ArgumentNullException(nameof(authors));
			if (references == null)
				throw new ArgumentNullException(nameof(references));

			// Passes null for the template token. The 12-argument constructor sets Kind to
			// CompletedPlan.
			return new GuidedLearningOverviewPlanInfo(planId, null, lastModified, thumbnailImage, thumbnailImageUrl, language, title, authors, description,
				templateKind,
				templateLevel, references);
		}

		/// <summary>
		/// Same as the completed overload above, except that a template token is required and
		/// stored.
		/// </summary>
		public static GuidedLearningOverviewPlanInfo CreateCompleted(string planId, string templateToken, DateTimeOffset lastModified,
			GuidedLearningThumbnailImageData thumbnailImage, LanguageName language, string title, ReadOnlyCollection<string> authors,
			ReadOnlyCollection<RichTextElement> description,
			GuidedLearningTemplateKind? templateKind, GuidedLearningTemplateLevel? templateLevel,
			ReadOnlyCollection<DataTypeReference> references, string thumbnailImageUrl = null)
		{
			if (planId == null)
				throw new ArgumentNullException(nameof(planId));
			if (templateToken == null)
				throw new ArgumentNullException(nameof(templateToken));
			if (title == null)
				throw new ArgumentNullException(nameof(title));
			if (authors == null)
				throw new ArgumentNullException(nameof(authors));
			if (references == null)
				throw new ArgumentNullException(nameof(references));

			return new GuidedLearningOverviewPlanInfo(planId, templateToken, lastModified, thumbnailImage, thumbnailImageUrl, language, title, authors, description, templateKind,
				templateLevel, references);
		}

		/// <summary>
		/// A template has no plan id, so PlanId stays null. Only this kind sets
		/// DefaultSessionsCount, the duration, IsRecommended and the requirement counts.
		/// </summary>
		public static GuidedLearningOverviewPlanInfo CreateTemplate(string templateToken, DateTimeOffset lastModified,
			GuidedLearningThumbnailImageData thumbnailImage, LanguageName language, string title,
			ReadOnlyCollection<string> authors, int defaultSessionsCount, int? averageSessionMinutes, string duration,
			ReadOnlyCollection<RichTextElement> description, GuidedLearningTemplateKind? templateKind, GuidedLearningTemplateLevel? templateLevel,
			ReadOnlyCollection<DataTypeReference> references, bool isRecommended, int totalRequirementsCount,
			int missingRequirementsCount, string thumbnailImageUrl = null)
		{
			if (templateToken == null)
				throw new ArgumentNullException(nameof(templateToken));
			if (title == null)
				throw new ArgumentNullException(nameof(title));
			if (authors == null)
				throw new ArgumentNullException(nameof(authors));
			if (references == null)
				throw new ArgumentNullException(nameof(references));

			// The requirement counts passed here are read by IsMissingSomeRequirements and
			// IsMissingAllRequirements.
			return new GuidedLearningOverviewPlanInfo(templateToken, lastModified, thumbnailImage,
													  thumbnailImageUrl, language, title, authors, defaultSessionsCount, averageSessionMinutes, duration, description,
													  templateKind, templateLevel, references, isRecommended, totalRequirementsCount, missingRequirementsCount);
		}

		/// <summary>
		/// Kind is fixed by the factory used. Read it before relying on members that only one kind
		/// fills.
		/// </summary>
		public GuidedLearningOverviewPlanInfoKind Kind => m_kind;

		/// <summary>
		/// Plan ID.
		/// </summary>
		public string PlanId => m_planId;

		/// <summary>
		/// Template token.
		/// </summary>
		public string TemplateToken => m_templateToken;

		/// <summary>
		/// The time when the plan was last started or finished.
		/// </summary>
		public DateTimeOffset LastModified => m_lastModified;

		/// <summary>
		/// Is this template the one that is recommended?
		/// </summary>
		public bool IsRecommended => m_isRecommended;

		/// <summary>
		/// For example, total 3 with missing 1 gives true, and total 3 with missing 3 also gives
		/// true. Total 0 gives false whatever missing is, so plans, whose counts stay 0, are always
		/// false.
		/// </summary>
		public bool IsMissingSomeRequirements =>
			m_totalRequirementsCount != 0 && m_missingRequirementsCount != 0;

		/// <summary>
		/// For example, total 3 with missing 3 gives true, while total 3 with missing 1 gives
		/// false. Total 0 gives false even though 0 equals 0.
		/// </summary>
		public bool IsMissingAllRequirements =>
			m_totalRequirementsCount != 0 && m_totalRequirementsCount == m_missingRequirementsCount;

		/// <summary>
		/// The (small) thumbnail image.
		/// </summary>
		public GuidedLearningThumbnailImageData ThumbnailImage => m_thumbnailImage;

		/// <summary>
		/// The (large) thumbnail image URL, if it's available.
		/// </summary>
		public string ThumbnailImageUrl => m_thumbnailImageUrl;

		/// <summary>
		/// Language.
		/// </summary>
		public LanguageName Language => m_language;

		/// <summary>
		/// Title of the plan.
		/// </summary>
		public string Title => m_title;

		/// <summary>
		/// The sorting title of the study, for use in sorting method.
		/// </summary>
		public string SortTitle => SortTitleUtility.CreateSortTitle(m_title, m_language);

		/// <summary>
		/// Type of guided learning plan.
		/// </summary>
		public GuidedLearningTemplateKind? TemplateKind => m_templateKind;

		/// <summary>
		/// The reading level for this plan template.
		/// </summary>
		public GuidedLearningTemplateLevel? TemplateLevel => m_templateLevel;

		/// <summary>
		/// Resources that must be visible for the plan to appear; the plan will always appear once it has been started, for example.
		/// </summary>
		public ReadOnlyCollection<DataTypeReference> References => m_references;

		/// <summary>
		/// Plan authors.
		/// </summary>
		public ReadOnlyCollection<string> Authors => m_authors;

		/// <summary>
		/// How many sessions does this template have.
		/// </summary>
		public int? DefaultSessionsCount => m_defaultSessionsCount;

		/// <summary>
		/// What is the average time for 1 session?
		/// </summary>
		public int? AverageSessionMinutes => m_averageSessionMinutes;

		/// <summary>
		/// What is the expected duration of the plan?
		/// </summary>
		public string Duration => m_duration;

		/// <summary>
		/// Is the user behind?
		/// </summary>
		public bool IsBehind => m_isBehind;

		/// <summary>
		/// If the plan has been started, the list of completed screens.
		/// </summary>
		public ReadOnlyCollection<bool> CompletedScreens => m_completedScreens;

		/// <summary>
		/// The session information.
		/// </summary>
		public ReadOnlyCollection<GuidedLearningPlanSessionInfo> Sessions => m_sessions;

		/// <summary>
		/// Returns a value indicating whether this instance matches the specified text.
		/// </summary>
		public bool MatchesFilter(string filterText, Culture culture, IWorkState state)
		{
			// Comparisons follow the formatting culture's CompareInfo, so case folding follows
			// that culture's rules.
			var compareInfo = culture.FormatCultureInfo.CompareInfo;

			// Because && binds tighter than ||, the description is tested only when it is
			// non-null. Short-circuiting means the rich-text conversion runs only when the title
			// does not match, and Any stops at the first matching author.
			return ContainsIgnoreCase(m_title, filterText, compareInfo) ||
				m_description != null && ContainsIgnoreCase(GetDescriptionPlainText(state), filterText, compareInfo) ||
				m_authors.Any(author => ContainsIgnoreCase(author, filterText, compareInfo));
		}

		/// <summary>
		/// Started-plan constructor. The template-only fields keep their defaults: IsRecommended is
		/// false, the requirement counts are 0, and DefaultSessionsCount and AverageSessionMinutes
		/// are null.
		/// </summary>
		private GuidedLearningOverviewPlanInfo(string planId, string templateToken, DateTimeOffset lastModified, GuidedLearningThumbnailImageData thumbnailImage, string thumbnailImageUrl,
			LanguageName language, string title, ReadOnlyCollection<string> authors, ReadOnlyCollection<RichTextElement> description,
			GuidedLearningTemplateKind? templateKind, GuidedLearningTemplateLevel? templateLevel,
			ReadOnlyCollection<DataTypeReference> references, ReadOnlyCollection<bool> completedScreens,
			ReadOnlyCollection<GuidedLearningPlanSessionInfo> sessions, bool isBehind)
		{
			m_kind = GuidedLearningOverviewPlanInfoKind.StartedPlan;
			m_planId = planId;
			m_templateToken = templateToken;
			m_lastModified = lastModified;
			m_thumbnailImage = thumbnailImage;
			m_thumbnailImageUrl = thumbnailImageUrl;
			m_language = language;
			m_title = title;
			m_authors = authors;
			m_description = description;
			m_templateKind = templateKind;
			m_templateLevel = templateLevel;
			m_references = references;
			m_completedScreens = completedScreens;
			m_sessions = sessions;
			m_isBehind = isBehind;
		}

		/// <summary>
		/// Completed-plan constructor. Screens, sessions, the behind flag and every template-only
		/// field keep their defaults.
		/// </summary>
		private GuidedLearningOverviewPlanInfo(string planId, string templateToken, DateTimeOffset lastModified, GuidedLearningThumbnailImageData thumbnailImage, string thumbnailImageUrl,
			LanguageName language, string title, ReadOnlyCollection<string> authors, ReadOnlyCollection<RichTextElement> description,
			GuidedLearningTemplateKind? templateKind, GuidedLearningTemplateLevel? templateLevel, ReadOnlyCollection<DataTypeReference> references)
		{
			m_kind = GuidedLearningOverviewPlanInfoKind.CompletedPlan;
			m_planId = planId;
			m_templateToken = templateToken;
			m_lastModified = lastModified;
			m_thumbnailImage = thumbnailImage;
			m_thumbnailImageUrl = thumbnailImageUrl;
			m_language = language;
			m_title = title;
			m_authors = authors;
			m_description = description;
			m_templateKind = templateKind;
			m_templateLevel = templateLevel;
			m_references = references;
		}

		/// <summary>
		/// Template constructor. Plan id, completed screens and sessions stay null, and IsBehind
		/// stays false. The int defaultSessionsCount is stored as a nullable value, so it is always
		/// non-null for templates.
		/// </summary>
		private GuidedLearningOverviewPlanInfo(string templateToken, DateTimeOffset lastModified, GuidedLearningThumbnailImageData thumbnailImage, string thumbnailImageUrl,
			LanguageName language, string title, ReadOnlyCollection<string> authors, int defaultSessionsCount, int? averageSessionMinutes, string duration,
			ReadOnlyCollection<RichTextElement> description, GuidedLearningTemplateKind? templateKind,
			GuidedLearningTemplateLevel? templateLevel, ReadOnlyCollection<DataTypeReference> references, bool isRecommended, int totalRequirementsCount,
			int missingRequirementsCount)
		{
			m_kind = GuidedLearningOverviewPlanInfoKind.Template;
			m_templateToken = templateToken;
			m_lastModified = lastModified;
			m_thumbnailImage = thumbnailImage;
			m_thumbnailImageUrl = thumbnailImageUrl;
			m_language = language;
			m_title = title;
			m_authors = authors;
			m_defaultSessionsCount = defaultSessionsCount;
			m_averageSessionMinutes = averageSessionMinutes;
			m_duration = duration;
			m_description = description;
			m_templateKind = templateKind;
			m_templateLevel = templateLevel;
			m_references = references;
			m_isRecommended = isRecommended;
			m_totalRequirementsCount = totalRequirementsCount;
			m_missingRequirementsCount = missingRequirementsCount;
		}

		/// <summary>
		/// The description is converted again on every call, with no caching, so each filter check
		/// pays for the conversion.
		/// </summary>
		string GetDescriptionPlainText(IWorkState state)
		{
			return RichTextToPlainText.Convert(m_description, state);
		}

		static bool ContainsIgnoreCase(string source, string value, CompareInfo compareInfo)
		{
			// IndexOf returns -1 when the value is absent. An empty filter string is found at
			// index 0, so an empty filter matches every entry.
			return compareInfo.IndexOf(source, value, CompareOptions.IgnoreCase) >= 0;
		}

		/// <summary>
		/// All fields are readonly and set only in the constructors, so an instance never changes
		/// after it is built.
		/// </summary>
		readonly GuidedLearningOverviewPlanInfoKind m_kind;
		readonly string m_planId;
		readonly DateTimeOffset m_lastModified;
		readonly GuidedLearningThumbnailImageData m_thumbnailImage;
		readonly string m_thumbnailImageUrl;
		readonly LanguageName m_language;
		readonly string m_title;
		readonly ReadOnlyCollection<RichTextElement> m_description;
		readonly GuidedLearningTemplateKind? m_templateKind;
		readonly GuidedLearningTemplateLevel? m_templateLevel;
		readonly ReadOnlyCollection<DataTypeReference> m_references;
		readonly ReadOnlyCollection<bool> m_completedScreens;
		readonly ReadOnlyCollection<GuidedLearningPlanSessionInfo> m_sessions;
		readonly bool m_isBehind;
		readonly string m_templateToken;
		readonly bool m_isRecommended;
		readonly int m_totalRequirementsCount;
		readonly int m_missingRequirementsCount;
		readonly ReadOnlyCollection<string> m_authors;
		readonly int? m_defaultSessionsCount;
		readonly int? m_averageSessionMinutes;
		readonly string m_duration;
	}
}
