/*
 * Immutable record of a tag count for one resource id. The id must be non-null. The count is
 * stored unchecked, so zero or negative values are accepted.
 */
using System;

using JetBrains.Annotations;

namespace Sytato.DigitalLibrary.UserReferenceTags
{
	public sealed class UserReferenceTagCount
	{
		private readonly string m_resourceId;
		private readonly int m_count;

		public UserReferenceTagCount([NotNull] string resourceId, int count)
		{
			if (resourceId == null) throw new ArgumentNullException("resourceId");

			m_resourceId = resourceId;
			m_count = count;
		}

		public string ResourceId { get { return m_resourceId; } }
		public int Count { get { return m_count; } }
	}
}
