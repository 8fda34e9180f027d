/*
 * Holds an immutable pairing of a data type reference, a label and a geographic coordinate. The
 * constructor throws ArgumentNullException for a null reference or label, while the coordinate is
 * stored with no check, and the three read-only properties return the stored values unchanged.
 */
using System;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Atlas
{
	public sealed class AtlasHotspotSearchReference
	{
		public AtlasHotspotSearchReference(DataTypeReference reference, String label, GeoCoordinate coordinate)
		{
			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}

			if (label == null)
			{
				throw new ArgumentNullException("label");
			}

			m_reference = reference;
			m_label = label;
			m_coordinate = coordinate;
		}

		public GeoCoordinate Coordinate { get { return m_coordinate; } }

		public DataTypeReference Reference { get { return m_reference; } }

		public String Label { get { return m_label; } }

		private readonly DataTypeReference m_reference;
		private readonly String m_label;
		private readonly GeoCoordinate m_coordinate;
	}
}
