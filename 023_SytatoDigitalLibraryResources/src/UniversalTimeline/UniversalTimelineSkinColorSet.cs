/*
 * Holds seven WPF brushes and pens that are given once through the constructor and exposed through
 * read-only getters. The class has no other logic.
 */
using System.Windows.Media;

namespace Sytato.DigitalLibrary.Resources.UniversalTimeline {
	internal sealed class UniversalTimelineSkinColorSet {
		private readonly Brush m_eventBrush;
		private readonly Pen m_borderPen;
		private readonly Brush m_borderBrush;
		private readonly Brush m_preciseTextBrush;
		private readonly Brush m_impreciseTextBrush;
		private readonly Pen m_imprecisePen;
		private readonly Brush m_impreciseBrush;
		
		/// <summary>
		/// Each argument is stored as passed, with no null check, so a getter returns the same
		/// instance it was given, or null.
		/// </summary>
		public UniversalTimelineSkinColorSet(Brush eventBrush, Pen borderPen, Brush borderBrush, Brush preciseTextBrush, Brush impreciseTextBrush, Pen imprecisePen, Brush impreciseBrush) {
			m_eventBrush = eventBrush;
			m_borderPen = borderPen;
			m_borderBrush = borderBrush;
			m_preciseTextBrush = preciseTextBrush;
			m_impreciseTextBrush = impreciseTextBrush;
			m_imprecisePen = imprecisePen;
			m_impreciseBrush = impreciseBrush;
		}

		public Brush EventBrush {
			get { return m_eventBrush; }
		}
		
		public Pen BorderPen {
			get { return m_borderPen; }
		}

		public Brush BorderBrush {
			get { return m_borderBrush; }
		}

		public Brush PreciseTextBrush {
			get { return m_preciseTextBrush; }
		}

		public Brush ImpreciseTextBrush {
			get { return m_impreciseTextBrush; }
		}

		public Pen ImprecisePen {
			get { return m_imprecisePen; }
		}

		public Brush ImpreciseBrush {
			get { return m_impreciseBrush; }
		}
	}
}
