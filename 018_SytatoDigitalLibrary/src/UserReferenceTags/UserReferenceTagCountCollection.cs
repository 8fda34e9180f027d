/*
 * Immutable pairing of per-resource tag counts with an overall total. The constructor checks only
 * that the list is non-null. totalCount is stored as given and is never compared with the sum of
 * the listed counts.
 */
using System;
using System.Collections.ObjectModel;

using JetBrains.Annotations;

namespace Sytato.DigitalLibrary.UserReferenceTags
{
	public sealed class UserReferenceTagCountCollection
	{
		private readonly ReadOnlyCollection<UserReferenceTagCount> m_tagCounts;
		private readonly int m_totalCount;

		public UserReferenceTagCountCollection([NotNull] ReadOnlyCollection<UserReferenceTagCount> tagCounts, int totalCount)
		{
			if (tagCounts == null) throw new ArgumentNullException("tagCounts");

			// The collection is kept by reference, not copied. A ReadOnlyCollection reflects later
			// changes to the list it wraps.
			m_tagCounts = tagCounts;
			m_totalCount = totalCount;
		}

		public ReadOnlyCollection<UserReferenceTagCount> TagCounts { get { return m_tagCounts; } }
		public int TotalCount { get { return m_totalCount; } }
	}
}
