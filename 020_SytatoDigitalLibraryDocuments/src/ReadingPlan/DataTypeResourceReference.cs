/*
 * Pairs a data type reference with a specific resource, or with only that resource's id when the
 * resource object is not at hand, and converts it to and from a session reading.
 * LoadFromSessionReading accepts only readings that carry both a non-empty reference and a
 * resource id. That is the opposite case from DataTypePreferredResourceReference.
 * SaveToSessionReading writes both values back.
 */
using System;
using Sytato.DataTypes;
using Sytato.Utility;
using Lorvinix.Documents.Contracts.ReadingPlans;

namespace Sytato.DigitalLibrary.Documents.ReadingPlan
{
	public class DataTypeResourceReference : ResourceReference
	{
		private readonly Resource m_resource;
		/// <summary>
		/// Both constructors set this field, so it has a value even when m_resource is null.
		/// </summary>
		private readonly String m_resourceId;
		private readonly DataTypeReference m_reference;

		public DataTypeResourceReference(Resource resource, DataTypeReference reference)
		{
			if(resource == null)
				throw new ArgumentNullException("resource");

			if(reference == null)
				throw new ArgumentNullException("reference");

			m_resource = resource;
			m_resourceId = resource.ResourceId;
			m_reference = reference;
		}

		public DataTypeResourceReference(String resourceId, DataTypeReference reference)
		{
			if(resourceId == null)
				throw new ArgumentNullException("resourceId");

			if(reference == null)
				throw new ArgumentNullException("reference");

			m_resourceId = resourceId;
			m_reference = reference;
		}

		public static ResourceReference LoadFromSessionReading(ReadingPlanSessionReading reading, Resource resource)
		{
			if(!StringUtility.IsNullOrEmpty(reading.Reference) && reading.ResourceId != null)
			{
				DataTypeReference dtReference = DataTypeManager.Instance.LoadReference(reading.Reference);
				// A supplied resource object takes precedence. Its own ResourceId is stored, not
				// reading.ResourceId.
				if(resource != null)
					return new DataTypeResourceReference(resource, dtReference);
				else
					return new DataTypeResourceReference(reading.ResourceId, dtReference);
			}

			return null;
		}

		public DataTypeReference Reference
		{
			get { return m_reference; }
		}

		/// <summary>
		/// Null when only the resource's id is known.
		/// </summary>
		public override Resource Resource
		{
			get { return m_resource; }
		}

		public override string ResourceId
		{
			get { return m_resourceId; }
		}

		/// <inheritdocs/>
		public override ReadingPlanSessionReading SaveToSessionReading()
		{
			// Writing both fields keeps the ResourceId test in LoadFromSessionReading true when
			// the reading is loaded again.
			return new ReadingPlanSessionReading {ResourceId = m_resourceId, Reference = m_reference.SaveToString()};
		}

		public override string ToString()
		{
			return GetType() + ":" + m_reference;
		}
	}
}
