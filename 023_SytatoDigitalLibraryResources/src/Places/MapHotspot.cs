using System.Collections.ObjectModel;
using System.Windows;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Places
{
	/// <summary>
	/// A clickable hotspot for a map.
	/// </summary>
	public sealed class MapHotspot
	{
		private readonly Rect m_rect;
		private readonly ReadOnlyCollection<RichTextElement> m_collRichText;

		/// <summary>
		/// Creates a new <see cref="MapHotspot"/>.
		/// </summary>
		/// <param name="fLeft">The left coordinate of the hotspot.</param>
		/// <param name="fTop">The top coordinate of the hotspot.</param>
		/// <param name="fWidth">The width of the hotspot.</param>
		/// <param name="fHeight">The height of the hotspot.</param>
		/// <param name="collRichText">Rich text describing the hotspot.</param>
		public MapHotspot(double fLeft, double fTop, double fWidth, double fHeight, ReadOnlyCollection<RichTextElement> collRichText)
		{
			// Stored as a WPF Rect. Rect throws for a negative width or height, so hotspots with
			// negative sizes cannot be built.
			m_rect = new Rect(fLeft, fTop, fWidth, fHeight);
			m_collRichText = collRichText;
		}

		/// <summary>
		/// Gets the rectangle that represents the hotspot.
		/// </summary>
		public Rect Rect
		{
			get { return m_rect; }
		}

		/// <summary>
		/// Gets the rich text that describes the hotspot.
		/// </summary>
		public ReadOnlyCollection<RichTextElement> RichText
		{
			get { return m_collRichText; }
		}

		/// <summary>
		/// Scales position and size by the same factors. For example, a hotspot at (10, 20) sized
		/// 30 by 40, scaled by 2 and 0.5, becomes (20, 10) sized 60 by 20. The rich text is shared
		/// with the new hotspot, not copied.
		/// </summary>
		internal MapHotspot AdjustDimensions(double fHorizontalAdjust, double fVerticalAdjust)
		{
			var rect = m_rect;
			return new MapHotspot(rect.Left * fHorizontalAdjust, m_rect.Top * fVerticalAdjust, m_rect.Width * fHorizontalAdjust, m_rect.Height * fVerticalAdjust, m_collRichText);
		}
	}
}
