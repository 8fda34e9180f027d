/*
 * Immutable triple of source, resource and segment that is saved to the repository and sent to the
 * service. Equality compares each part with its type's == operator, and hashing combines the three
 * hash codes, so records can sit in the HashSet the repository uses to remove exactly a submitted
 * batch.
 */
using System;
using Sytato.Utility;

namespace Lorvinix.ResourceViewTracking.Client
{
	public sealed class TrackedRecord : IEquatable<TrackedRecord>
	{
		public TrackedRecord(TrackedSourceInfo source, TrackedResourceInfo resource, TrackedSegmentInfo segment)
		{
			// All three parts are required; this lets GetHashCode, Equals and ToString use them
			// without null checks.
			if (source == null)
				throw new ArgumentNullException("source");
			if (resource == null)
				throw new ArgumentNullException("resource");
			if (segment == null)
				throw new ArgumentNullException("segment");

			m_source = source;
			m_resource = resource;
			m_segment = segment;
		}

		public TrackedSourceInfo Source
		{
			get { return m_source; }
		}

		public TrackedResourceInfo Resource
		{
			get { return m_resource; }
		}

		public TrackedSegmentInfo Segment
		{
			get { return m_segment; }
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as TrackedRecord);
		}

		public bool Equals(TrackedRecord other)
		{
			// other != null goes through the overloaded operator, not a reference check.
			return other != null && other.m_source == m_source && other.m_resource == m_resource && other.m_segment == m_segment;
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_source.GetHashCode(), m_resource.GetHashCode(), m_segment.GetHashCode());
		}

		public override string ToString()
		{
			return "source='{0}', resource='{1}', segment='{2}'".FormatInvariant(m_source, m_resource, m_segment);
		}

		public static bool operator ==(TrackedRecord left, TrackedRecord right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator !=(TrackedRecord left, TrackedRecord right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}

		readonly TrackedSourceInfo m_source;
		readonly TrackedResourceInfo m_resource;
		readonly TrackedSegmentInfo m_segment;
	}
}
