/*
 * Wraps a WPF FormattedText so callers read its measurements and set width, line limit and brush
 * through IWpfTextDimensions. Setters write straight through to the wrapped text, so later reads
 * of Width and Height reflect them.
 */
using System.Windows;
using System.Windows.Media;

namespace Sytato.Utility.ViewModels
{
	/// <remarks>
	/// Encapsulates the values and methods normally present on the WPF FormattedText object, but abstracts away their
	/// WPF specific properties
	/// </remarks>
	public sealed class TextDimensions : IWpfTextDimensions
	{
		public TextDimensions( FormattedText text )
		{
			if( text == null )
				throw new System.ArgumentNullException( "text" );
			m_text = text;
			// Alignment is pinned to Left here, replacing any alignment set before wrapping; Draw
			// applies the wanted alignment per call.
			m_text.TextAlignment = System.Windows.TextAlignment.Left;
		}

		public double Width
		{
			get { return m_text.Width; }
		}

		public double Height
		{
			get { return m_text.Height; }
		}

		public double LineHeight
		{
			get { return m_text.LineHeight; }
		}

		public double MaxTextWidth
		{
			get { return m_text.MaxTextWidth; }
			set { m_text.MaxTextWidth = value; }
		}

		public Brush Brush
		{
			get { return m_brush; }
			set
			{
				// The getter returns only what was assigned here, so it is null until set even if
				// the text was built with a brush.
				m_brush = value;
				m_text.SetForegroundBrush( value );
			}
		}

		public double BaseLine
		{
			get { return m_text.Baseline; }
		}

		public FormattedText FormattedText
		{
			get { return m_text; }
		}

		public int? MaxLines
		{
			get { return m_maxLines; }
			set
			{
				m_maxLines = value;
				// Assigning null clears only the stored value; the wrapped text keeps its last
				// MaxLineCount.
				if( m_maxLines != null )
					m_text.MaxLineCount = m_maxLines.Value;
			}
		}

		public void Draw( DrawingContext drawingContext, Point origin, TextAlignment textAlignment )
		{
			// The previous alignment is restored after drawing, so the shared text goes back to
			// Left between draws.
			var tempAlign = m_text.TextAlignment;
			m_text.TextAlignment = textAlignment;
			drawingContext.DrawText( m_text, origin );
			m_text.TextAlignment = tempAlign;
		}

		private int? m_maxLines;
		private readonly FormattedText m_text;
		private Brush m_brush;
	}
}
