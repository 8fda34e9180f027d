using Torbevex.GuidedLearningApi.Sync.v1.Contract;
using Sytato.Globalization;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	/// <summary>
	/// Describes an entry into the plan.
	/// </summary>
	public sealed class GuidedLearningPlanEntry : GuidedLearningTemplateEntry
	{
		/// <summary>
		/// Creates a start plan entry.
		/// </summary>
		public static GuidedLearningPlanEntry CreateTemplateStart(Culture culture)
		{
			// Both start entries differ only in the resource name used for the localized title.
			return CreateStart("GuidedLearningPlanTemplateStartEntryTitle", culture);
		}

		/// <summary>
		/// Creates a start plan entry.
		/// </summary>
		public static GuidedLearningPlanEntry CreateStart(Culture culture)
		{
			return CreateStart("GuidedLearningPlanStartEntryTitle", culture);
		}

		private static GuidedLearningPlanEntry CreateStart(string entryTitleResourceName, Culture culture)
		{
			// The title comes from localized resources in the culture's resource language.
			var title = OurResources.ResourceManager.GetString(entryTitleResourceName, culture.ResourceCultureInfo);
			// Start and end entries have depth 0 and no session index.
			return new GuidedLearningPlanEntry(GuidedLearningPlanEntryKind.Start, title);
		}

		/// <summary>
		/// Creates an end plan entry.
		/// </summary>
		public static GuidedLearningPlanEntry CreateEnd(Culture culture)
		{
			var title = OurResources.ResourceManager.GetString("GuidedLearningPlanEndEntryTitle", culture.ResourceCultureInfo);
			return new GuidedLearningPlanEntry(GuidedLearningPlanEntryKind.End, title);
		}

		/// <summary>
		/// Creates a heading plan entry.
		/// </summary>
		public static GuidedLearningPlanEntry CreateHeading(int depth, string title, int sessionIndex)
		{
			if (title == null)
				throw new System.ArgumentNullException(nameof(title));

			// A heading records only its session, not a screen index.
			return new GuidedLearningPlanEntry(depth, title, sessionIndex);
		}

		/// <summary>
		/// Creates a screen plan entry.
		/// </summary>
		public static GuidedLearningPlanEntry CreateScreen(int depth, string title, int sessionIndex, int screenIndex,
			GuidedLearningPlanScreenData screenData)
		{
			if (title == null)
				throw new System.ArgumentNullException(nameof(title));
			if (screenData == null)
				throw new System.ArgumentNullException(nameof(screenData));

			return new GuidedLearningPlanEntry(depth, title, sessionIndex, screenIndex, screenData);
		}

		/// <summary>
		/// Creates a session end plan entry.
		/// </summary>
		public static GuidedLearningPlanEntry CreateSessionEnd(int sessionIndex)
		{
			return new GuidedLearningPlanEntry(sessionIndex);
		}

		/// <summary>
		/// Session index.
		/// </summary>
		public int? SessionIndex => m_sessionIndex;
		/// <summary>
		/// Screen index.
		/// </summary>
		public int? ScreenIndex => m_screenIndex;
		/// <summary>
		/// Screen data.
		/// </summary>
		public GuidedLearningPlanScreenData ScreenData => m_screenData;

		private GuidedLearningPlanEntry(GuidedLearningPlanEntryKind kind, string title)
			: base(kind, 0, title, null)
		{
		}

		private GuidedLearningPlanEntry(int depth, string title, int sessionIndex)
			: base(GuidedLearningPlanEntryKind.Heading, depth, title, null)
		{
			m_sessionIndex = sessionIndex;
		}

		private GuidedLearningPlanEntry(int depth, string title, int sessionIndex, int screenIndex,
			GuidedLearningPlanScreenData screenData)
			: base(GuidedLearningPlanEntryKind.Screen, depth, title, screenData.Category)
		{
			m_sessionIndex = sessionIndex;
			m_screenIndex = screenIndex;
			m_screenData = screenData;
		}

		/// <summary>
		///	Creates a session end plan entry.
		/// </summary>
		public GuidedLearningPlanEntry(int sessionIndex)
			: base(GuidedLearningPlanEntryKind.SessionEnd, null, null, null)
		{
			m_sessionIndex = sessionIndex;
		}

		readonly GuidedLearningPlanScreenData m_screenData;
		readonly int? m_screenIndex;
		readonly int? m_sessionIndex;
	}
}
