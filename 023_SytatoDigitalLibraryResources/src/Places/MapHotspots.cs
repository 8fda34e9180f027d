using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Places
{
	using SysSize = System.Windows.Size;

	/// <summary>
	/// Hotspot layout information for a map.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class MapHotspots
	{
		private readonly double m_fWidth;
		private readonly double m_fHeight;
		private readonly ReadOnlyCollection<MapHotspot> m_collHotspots;

		/// <summary>
		/// Initializes a new instance of the <see cref="MapHotspots"/> class.
		/// </summary>
		/// <param name="fWidth">This should be largest width available for the map.</param>
		/// <param name="fHeight">This should be the corresponding largest height for the map.</param>
		/// <param name="collHotspots">Hotspots identifying the locations of places on a map, adjusted to <paramref name="fWidth"/> and <paramref name="fHeight"/>.</param>
		public MapHotspots(double fWidth, double fHeight, ReadOnlyCollection<MapHotspot> collHotspots)
		{
			// The stored width and height are the size the hotspot coordinates were laid out for;
			// they are the base for every later scale factor.
			m_fWidth = fWidth;
			m_fHeight = fHeight;
			m_collHotspots = collHotspots;
		}

		/// <summary>
		/// Gets the hotspots adjusted for a given size.
		/// </summary>
		/// <param name="size">The non-zero size that you want to use for translating hotspot locations.</param>
		/// <returns>The hotspots adjusted for a given size.</returns>
		public ReadOnlyCollection<MapHotspot> GetHotspots(SysSize size)
		{
			// Sometimes the size is zero because the host hasn't finished laying out yet.

			if (size.Width <= 0.0 || size.Height <= 0.0 || m_fWidth <= 0.0 || m_fHeight <= 0.0 || (m_fWidth == size.Width && m_fHeight == size.Height))
			{
				// For a zero or negative size on either side, or an exact match with the stored
				// size, the stored hotspots are returned unscaled. This also avoids dividing by a
				// zero stored size.
				return m_collHotspots;
			}

			// The factors are the requested size over the stored size. For example, a map stored
			// at 800 by 600 and shown at 400 by 300 gives 0.5 for each axis.
			var fWidthAdjust = size.Width / m_fWidth;
			var fHeightAdjust = size.Height / m_fHeight;
			// ToList forces the scaling to happen now, so the returned collection does not re-run
			// the projection each time it is enumerated.
			return m_collHotspots.Select(hotspot => hotspot.AdjustDimensions(fWidthAdjust, fHeightAdjust)).ToList().AsReadOnly();
		}
	}
}
