/*
 * Immutable entry in a template outline, holding an entry kind, an optional depth, a title and an
 * optional screen category.
 */
using System;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public class GuidedLearningTemplateEntry
	{
		public GuidedLearningTemplateEntry(GuidedLearningPlanEntryKind kind, int? depth, string title,
			string screenCategory)
		{
			// Only a SessionEnd entry may have a null title; depth and screen category are never
			// checked.
			if (kind != GuidedLearningPlanEntryKind.SessionEnd && title == null)
				throw new ArgumentNullException(nameof(title));

			m_kind = kind;
			m_depth = depth;
			m_title = title;
			m_screenCategory = screenCategory;
		}

		public GuidedLearningPlanEntryKind Kind => m_kind;

		public int? Depth => m_depth;

		public string Title => m_title;

		public string ScreenCategory => m_screenCategory;

		private readonly GuidedLearningPlanEntryKind m_kind;
		private readonly int? m_depth;
		private readonly string m_title;
		private readonly string m_screenCategory;
	}
}
