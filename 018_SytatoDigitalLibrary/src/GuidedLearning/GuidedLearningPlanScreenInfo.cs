/*
 * Immutable pair of a screen title and its index; a null title is rejected, while the index is
 * stored unchecked, so negative values pass.
 */
using System;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed class GuidedLearningPlanScreenInfo
	{
		private readonly string m_title;
		private readonly int m_index;

		public GuidedLearningPlanScreenInfo(string title, int index)
		{
			if (title == null)
				throw new ArgumentNullException(nameof(title));
			m_title = title;
			m_index = index;
		}

		public string Title => m_title;

		public int Index => m_index;
	}
}
