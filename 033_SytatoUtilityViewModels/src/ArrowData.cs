/*
 * Immutable set of arrow dimensions and drawing flags. The shorter constructors chain to the full
 * one, with inset 0 and both Filled and Connected true by default, so every instance passes the
 * same checks on thickness, height and width.
 */
using System;

namespace Sytato.Utility.ViewModels
{
    [ObjectiveCVisible]
	public struct ArrowData
	{
		public ArrowData( double fThickness, double fHeight, double fWidth ) : this( fThickness, fHeight, fWidth, 0d )
		{
		}

		public ArrowData( double fThickness, double fHeight, double fWidth, double fInset ) : this( fThickness, fHeight, fWidth, fInset, true, true )
		{
		}

		public ArrowData( double fThickness, double fHeight, double fWidth, double fInset, bool bFilled, bool bConnected )
		{
			// Negative thickness, height or width throws ArgumentOutOfRangeException, and zero is
			// allowed; Inset is stored as given with no range check.
			if( fThickness < 0 )
				throw new ArgumentOutOfRangeException( "fThickness" );
			if( fHeight < 0 )
				throw new ArgumentOutOfRangeException( "fHeight" );
			if( fWidth < 0 )
				throw new ArgumentOutOfRangeException( "fWidth" );

			m_fThickness = fThickness;
			m_bConnected = bConnected;
			m_fHeight = fHeight;
			m_fWidth = fWidth;
			m_fInset = fInset;
			m_bFilled = bFilled;
		}

		private readonly bool m_bFilled;
		private readonly double m_fThickness;
		private readonly double m_fInset;
		private readonly double m_fWidth;
		private readonly double m_fHeight;
		private readonly bool m_bConnected;

		public double Thickness 
		{ 
			get { return m_fThickness; } 
		}
	
		public double Height 
		{ 
			get { return m_fHeight; }
		}
	
		public double Width
		{ 
			get { return m_fWidth; } 
		}
	
		public double Inset 
		{ 
			get { return m_fInset; } 
		}
	
		public bool Filled 
		{ 
			get { return m_bFilled; } 
		}
	
		public bool Connected 
		{ 
			get { return m_bConnected; } 
		}
	}
}
