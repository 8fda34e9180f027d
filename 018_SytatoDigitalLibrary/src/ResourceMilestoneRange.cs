using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A run of milestones of one index, from <see cref="First"/> to <see cref="Last"/> inclusive.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ResourceMilestoneRange : ResourceObject, IEnumerable<ResourceMilestone>
	{
		internal ResourceMilestoneRange(ResourceMilestoneIndex index, ResourceMilestone msFirst, ResourceMilestone msLast)
			: base(index.Resource)
		{
			m_index = index;
			m_first = msFirst;
			m_last = msLast;
		}

		public ResourceMilestoneIndex Index
		{
			get { return m_index; }
		}

		/// <summary>
		/// The kind of the range's milestones.
		/// </summary>
		public ResourceMilestoneKind Kind
		{
			get { return First.Kind; }
		}

		public ResourceMilestone First
		{
			get { return m_first; }
		}

		public ResourceMilestone Last
		{
			get { return m_last; }
		}

		/// <summary>
		/// Gets the references of the milestones in the range, in order and without repeats.
		/// </summary>
		public ReadOnlyCollection<DataTypeReference> References
		{
			get
			{
				if (m_references == null)
				{
					m_references = this.SelectMany(x => x.References).Distinct().ToList().AsReadOnly();
				}
				return m_references;
			}
		}

		/// <summary>
		/// Gets the headwords of the milestones in the range, in order and without repeats.
		/// </summary>
		public ReadOnlyCollection<string> Headwords
		{
			get { return this.SelectMany(x => x.Headwords ?? Enumerable.Empty<string>()).Distinct().ToList().AsReadOnly(); }
		}

		/// <summary>
		/// Gets the text from <see cref="First"/> through <see cref="Last"/> (the union of their text ranges).
		/// </summary>
		public ResourceTextRange TextRange
		{
			get { return m_first.Equals(m_last) ? m_first.TextRange : m_first.TextRange.Union(m_last.TextRange); }
		}

		/// <summary>
		/// Enumerates the milestones from <see cref="First"/> to <see cref="Last"/>.
		/// </summary>
		public IEnumerator<ResourceMilestone> GetEnumerator()
		{
			IEnumerable<ResourceMilestone> milestones = m_first.Equals(m_last) ? new[] { m_first } : (IEnumerable<ResourceMilestone>) m_index.GetMilestonesInRange(m_first, m_last);
			return milestones.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override bool Equals(object obj)
		{
			ResourceMilestoneRange other = obj as ResourceMilestoneRange;
			return other != null && Equals(m_first, other.m_first) && Equals(m_last, other.m_last);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_first.GetHashCode(), m_last.GetHashCode());
		}

		public override string ToString()
		{
			return m_first.Equals(m_last) ? m_first.ToString() : m_first + " - " + m_last;
		}

		readonly ResourceMilestoneIndex m_index;
		readonly ResourceMilestone m_first;
		readonly ResourceMilestone m_last;
		ReadOnlyCollection<DataTypeReference> m_references;
	}
}
