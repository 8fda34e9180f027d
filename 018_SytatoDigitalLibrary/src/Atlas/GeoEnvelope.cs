using System.Diagnostics;

namespace Sytato.DigitalLibrary.Atlas
{
	/// <summary>
	/// A latitude/longitude rectangle: the top-left corner holds the largest latitude and the smallest longitude.
	/// </summary>
	[DebuggerDisplay("TopLeft=[{TopLeft.Latitude}, {TopLeft.Longitude}], BottomRight=[{BottomRight.Latitude}, {BottomRight.Longitude}]")]
	public sealed class GeoEnvelope
	{
		#region constructor

		public GeoEnvelope(GeoCoordinate topLeft, GeoCoordinate bottomRight)
		{
			m_topLeft = topLeft;
			m_bottomRight = bottomRight;
		}

		#endregion

		#region public properties

		public GeoCoordinate TopLeft
		{
			get { return m_topLeft; }
		}

		public GeoCoordinate BottomRight
		{
			get { return m_bottomRight; }
		}

		#endregion

		#region private fields

		private readonly GeoCoordinate m_topLeft;
		private readonly GeoCoordinate m_bottomRight;

		#endregion
	}
}
