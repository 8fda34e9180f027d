/*
 * Wraps a Size so it can be read and written either as Width/Height or as orientation-relative
 * U/V, where U runs along the orientation and V across it: Horizontal maps U to Width and V to
 * Height, and Vertical maps U to Height and V to Width.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sytato.Utility.Windows
{
	internal struct OrientedSize
	{
		Size m_size;
		Orientation m_orientation;

		internal OrientedSize(Orientation orientation)
			: this(orientation, 0.0, 0.0) { }

		internal OrientedSize(Orientation orientation, Size size)
			: this(orientation, size.Width, size.Height) { }

		/// <summary>
		/// For example, Vertical with width 30 and height 80 stores U = 80 and V = 30.
		/// </summary>
		internal OrientedSize(Orientation orientation, double width, double height)
		{
			// m_size is assigned first because the struct's properties cannot be used until every
			// field is set.
			m_size = new Size(0, 0);
			m_orientation = orientation;
			Width = width;
			Height = height;
		}

		internal double Height
		{
			get { return (m_orientation == Orientation.Horizontal) ? V : U; }
			set { if (m_orientation == Orientation.Horizontal) V = value; else U = value; }
		}
		internal double Width
		{
			get { return (m_orientation == Orientation.Horizontal) ? U : V; }
			set { if (m_orientation == Orientation.Horizontal) U = value; else V = value; }
		}

		internal double U
		{
			get { return m_size.Width; }
			set { m_size.Width = value; }
		}
		internal double V
		{
			get { return m_size.Height; }
			set { m_size.Height = value; }
		}
	}
}
