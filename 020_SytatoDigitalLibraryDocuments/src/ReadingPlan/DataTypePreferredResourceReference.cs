/*
 * Wraps a data type reference that names no particular resource and converts it to and from a
 * session reading. LoadFromSessionReading builds one only when the reading has a non-empty
 * reference and no resource id. SaveToSessionReading writes back just the reference, so a saved
 * instance passes the same test when it is loaded again.
 */
using System;
using Sytato.DataTypes;
using Sytato.Utility;
using Lorvinix.Documents.Contracts.ReadingPlans;

namespace Sytato.DigitalLibrary.Documents.ReadingPlan
{
	public class DataTypePreferredResourceReference : ResourceReference
	{
		private readonly DataTypeReference m_reference;

		public DataTypePreferredResourceReference(DataTypeReference reference)
		{
			if(reference == null)
				throw new ArgumentNullException("reference");

			m_reference = reference;
		}

		public static ResourceReference LoadFromSessionReading(ReadingPlanSessionReading reading, Resource resource)
		{
			if(!StringUtility.IsNullOrEmpty(reading.Reference) && reading.ResourceId == null)
			{
				DataTypeReference dtReference = DataTypeManager.Instance.LoadReference(reading.Reference);
				// Generic data types are refused, and the caller gets null for them.
				if(!dtReference.DataType.IsGeneric)
					return new DataTypePreferredResourceReference(dtReference);
			}

			return null;
		}

		/// <inheritdocs/>
		public override ReadingPlanSessionReading SaveToSessionReading()
		{
			return new ReadingPlanSessionReading {Reference = m_reference.SaveToString()};
		}

		public override string ToString()
		{
			return GetType() + ":" + m_reference;
		}
	}
}
