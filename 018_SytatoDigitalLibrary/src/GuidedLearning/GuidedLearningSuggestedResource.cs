/*
 * Immutable suggestion of a resource with a count, a display title and a locked flag; both
 * constructors reject a null id and a count below one.
 */
using System;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed class GuidedLearningSuggestedResource
	{
		private readonly string m_resourceId;
		private readonly int m_count;
		private readonly string m_title;
		private readonly bool m_isLocked;

		public GuidedLearningSuggestedResource(string resourceId, int count)
		{
			if (resourceId == null)
				throw new ArgumentNullException(nameof(resourceId));
			if (count < 1)
				throw new ArgumentOutOfRangeException(nameof(count), count, "Must be >= 1.");
			m_resourceId = resourceId;
			m_count = count;
			// Without a title the resource id doubles as the title, and the suggestion is always
			// marked locked.
			m_title = resourceId;
			m_isLocked = true;
		}

		/// <summary>
		/// Here the caller chooses the lock state, and the title must also be non-null.
		/// </summary>
		public GuidedLearningSuggestedResource(string resourceId, int count, string title, bool isLocked)
		{
			if (resourceId == null)
				throw new ArgumentNullException(nameof(resourceId));
			if (count < 1)
				throw new ArgumentOutOfRangeException(nameof(count), count, "Must be >= 1.");
			if (title == null)
				throw new ArgumentNullException(nameof(title));
			m_resourceId = resourceId;
			m_count = count;
			m_title = title;
			m_isLocked = isLocked;
		}

		public string ResourceId => m_resourceId;

		public int Count => m_count;

		public string Title => m_title;

		public bool IsLocked => m_isLocked;
	}
}
