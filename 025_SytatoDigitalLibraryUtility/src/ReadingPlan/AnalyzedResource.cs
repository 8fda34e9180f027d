/*
 * Holds the immutable result of analyzing one resource: its id, the parallel range it was analyzed
 * for, and the organized blocks built from it. The constructor requires all three, and the getters
 * return them without change.
 */
using System;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
	public class AnalyzedResource
	{
		/// <summary>
		/// Constructs an AnalyzedResource.
		/// </summary>
		public AnalyzedResource(string strResourceId, ParallelRange range, ReadOnlyCollection<OrganizedBlock> listBlocks)
		{
			// Each argument is checked for null before any field is set, so a rejected call stores
			// nothing. The block collection is kept as passed rather than copied.
			if (strResourceId == null)
				throw new ArgumentNullException("strResourceId");

			if (range == null)
				throw new ArgumentNullException("range");

			if (listBlocks == null)
				throw new ArgumentNullException("listBlocks");

			m_strResourceId = strResourceId;
			m_range = range;
			m_listBlocks = listBlocks;
		}

		public ParallelRange Range
		{
			get
			{
				return m_range;
			}
		}
		private readonly ParallelRange m_range;
		
		public string ResourceId
		{
			get
			{
				return m_strResourceId;
			}
		}
		private readonly string m_strResourceId;

		public ReadOnlyCollection<OrganizedBlock> Blocks
		{
			get
			{
				return m_listBlocks;
			}
		}
		private readonly ReadOnlyCollection<OrganizedBlock> m_listBlocks;
	}
}
