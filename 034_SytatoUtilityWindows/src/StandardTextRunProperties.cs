/*
 * Exposes the text run formatting settings held by the base class as public read/write properties.
 * Each getter returns the base value, and each setter forwards the new value to the matching Set
 * method of the base. Clone and AsReadOnly follow the same pattern as the paragraph properties
 * class: they create new instances from this one through a private constructor that takes a
 * read-only flag.
 */
namespace Sytato.Utility.Windows
{
	public sealed class StandardTextRunProperties : StandardTextRunPropertiesBase
	{
		public StandardTextRunProperties()
		{
		}

		public System.Windows.Media.Brush BackgroundBrush
		{
			get
			{
				return base.BackgroundBrush;
			}
			set
			{
				SetBackgroundBrush(value);
			}
		}

		public System.Windows.BaselineAlignment BaselineAlignment
		{
			get
			{
				return base.BaselineAlignment;
			}
			set
			{
				SetBaselineAlignment(value);
			}
		}

		public System.Globalization.CultureInfo CultureInfo
		{
			get
			{
				return base.CultureInfo;
			}
			set
			{
				SetCultureInfo(value);
			}
		}

		public double FontHintingEmSize
		{
			get
			{
				return base.FontHintingEmSize;
			}
			set
			{
				SetFontHintingEmSize(value);
			}
		}

		public double FontRenderingEmSize
		{
			get
			{
				return base.FontRenderingEmSize;
			}
			set
			{
				SetFontRenderingEmSize(value);
			}
		}

		public System.Windows.Media.Brush ForegroundBrush
		{
			get
			{
				return base.ForegroundBrush;
			}
			set
			{
				SetForegroundBrush(value);
			}
		}

		public System.Windows.Media.NumberSubstitution NumberSubstitution
		{
			get
			{
				return base.NumberSubstitution;
			}
			set
			{
				SetNumberSubstitution(value);
			}
		}

		public System.Windows.TextDecorationCollection TextDecorations
		{
			get
			{
				return base.TextDecorations;
			}
			set
			{
				SetTextDecorations(value);
			}
		}

		public System.Windows.Media.TextEffectCollection TextEffects
		{
			get
			{
				return base.TextEffects;
			}
			set
			{
				SetTextEffects(value);
			}
		}

		public System.Windows.Media.Typeface Typeface
		{
			get
			{
				return base.Typeface;
			}
			set
			{
				SetTypeface(value);
			}
		}

		/// <summary>
		/// The base value is cast to StandardTextRunTypographyProperties. A null value passes
		/// through as null, while any other typography type makes the getter throw
		/// InvalidCastException.
		/// </summary>
		public StandardTextRunTypographyProperties TypographyProperties
		{
			get
			{
				return (StandardTextRunTypographyProperties)base.TypographyProperties;
			}
			set
			{
				SetTypographyProperties(value);
			}
		}

		/// <summary>
		/// The copy is created with the read-only flag false, whatever the flag of this instance
		/// is.
		/// </summary>
		public StandardTextRunProperties Clone()
		{
			return new StandardTextRunProperties(this, false);
		}

		/// <summary>
		/// Returns this instance itself when it is already read-only. Otherwise it returns a new
		/// read-only instance built from this one.
		/// </summary>
		public StandardTextRunProperties AsReadOnly()
		{
			if (!IsReadOnly)
				return new StandardTextRunProperties(this, true);
			return this;
		}

		/// <summary>
		/// Used only by Clone and AsReadOnly. It passes the source instance and the flag straight
		/// to the base constructor.
		/// </summary>
		private StandardTextRunProperties(StandardTextRunProperties other, bool bReadOnly)
			: base(other, bReadOnly)
		{
		}

	} // class StandardTextRunProperties

} // namespace Sytato.Utility.Windows
