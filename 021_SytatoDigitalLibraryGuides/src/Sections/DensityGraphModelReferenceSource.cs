/*
 * Two immutable holders each pair a value with a resource identifier: one holds a
 * DataTypeReference, the other a string. Both take their values in the constructor and expose them
 * only through read-only properties. No argument is checked, so any part may be null.
 */
using Sytato.DataTypes;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	public class DensityGraphModelReferenceSource
	{
		readonly DataTypeReference m_reference;
		readonly string m_strResourceId;

		/// <summary>
		/// The resource identifier may be null; the one-argument overload passes null for it.
		/// </summary>
		public DensityGraphModelReferenceSource(DataTypeReference reference, string strResourceId)
		{
			m_reference = reference;
			m_strResourceId = strResourceId;
		}

		/// <summary>
		/// A reference of no particular resource.
		/// </summary>
		public DensityGraphModelReferenceSource(DataTypeReference reference)
			: this(reference, null)
		{
		}

		public DataTypeReference Reference
		{
			get
			{
				return m_reference;
			}
		}

		public string ResourceId
		{
			get
			{
				return m_strResourceId;
			}
		}
	}

	public class DensityGraphModelStringSource
	{
		readonly string m_value;
		readonly string m_resourceId;

		public DensityGraphModelStringSource(string value, string resourceId)
		{
			m_value = value;
			m_resourceId = resourceId;
		}

		public string Value
		{
			get
			{
				return m_value;
			}
		}

		public string ResourceId
		{
			get
			{
				return m_resourceId;
			}
		}
	}
}
