/*
 * A reading-plan unit at a given index that pairs one data type reference with the list of its
 * parent references.
 */
using System.Collections.Generic;

using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
	public class DataTypeReferenceUnit : Unit
	{
		private readonly DataTypeReference m_reference;
		private readonly List<DataTypeReference> m_listParents;

		public DataTypeReferenceUnit(int nIndex, DataTypeReference reference, List<DataTypeReference> listParents)
			: base(nIndex)
		{
			m_reference = reference;
			// The list is stored as passed in, so later changes the caller makes to it show
			// through Parents.
			m_listParents = listParents;
		}

		public List<DataTypeReference> Parents
		{
			get { return m_listParents; }
		}

		public DataTypeReference Reference
		{
			get { return m_reference; }
		}
	}
}
