/*
 * Exposes the paragraph formatting settings held by the base class as public read/write
 * properties. Each getter returns the base value, and each setter hands the new value to the
 * matching Set method of the base. New instances start from the public constructor. Clone and
 * AsReadOnly build new instances from an existing one through the private constructor, which
 * carries a read-only flag.
 */
namespace Sytato.Utility.Windows
{
	public sealed class StandardTextParagraphProperties : StandardTextParagraphPropertiesBase
	{
		public StandardTextParagraphProperties()
		{
		}

		public bool AlwaysCollapsible
		{
			get
			{
				return base.AlwaysCollapsible;
			}
			set
			{
				SetAlwaysCollapsible(value);
			}
		}

		public double DefaultIncrementalTab
		{
			get
			{
				return base.DefaultIncrementalTab;
			}
			set
			{
				SetDefaultIncrementalTab(value);
			}
		}

		/// <summary>
		/// The getter casts the base value to StandardTextRunProperties. A null value passes
		/// through as null, but a value of any other run properties type makes the getter throw
		/// InvalidCastException.
		/// </summary>
		public StandardTextRunProperties DefaultTextRunProperties
		{
			get
			{
				return (StandardTextRunProperties)base.DefaultTextRunProperties;
			}
			set
			{
				SetDefaultTextRunProperties(value);
			}
		}

		public bool FirstLineInParagraph
		{
			get
			{
				return base.FirstLineInParagraph;
			}
			set
			{
				SetFirstLineInParagraph(value);
			}
		}

		public System.Windows.FlowDirection FlowDirection
		{
			get
			{
				return base.FlowDirection;
			}
			set
			{
				SetFlowDirection(value);
			}
		}

		public double Indent
		{
			get
			{
				return base.Indent;
			}
			set
			{
				SetIndent(value);
			}
		}

		public double LineHeight
		{
			get
			{
				return base.LineHeight;
			}
			set
			{
				SetLineHeight(value);
			}
		}

		public double ParagraphIndent
		{
			get
			{
				return base.ParagraphIndent;
			}
			set
			{
				SetParagraphIndent(value);
			}
		}

		public System.Collections.Generic.IList<System.Windows.Media.TextFormatting.TextTabProperties> Tabs
		{
			get
			{
				return base.Tabs;
			}
			set
			{
				SetTabs(value);
			}
		}

		public System.Windows.TextAlignment TextAlignment
		{
			get
			{
				return base.TextAlignment;
			}
			set
			{
				SetTextAlignment(value);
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

		public System.Windows.Media.TextFormatting.TextMarkerProperties TextMarkerProperties
		{
			get
			{
				return base.TextMarkerProperties;
			}
			set
			{
				SetTextMarkerProperties(value);
			}
		}

		public System.Windows.TextWrapping TextWrapping
		{
			get
			{
				return base.TextWrapping;
			}
			set
			{
				SetTextWrapping(value);
			}
		}

		public double FirstLineIndent
		{
			get
			{
				return base.FirstLineIndent;
			}
			set
			{
				SetFirstLineIndent(value);
			}
		}

		/// <summary>
		/// Always passes false for the read-only flag, so the copy is writable even when this
		/// instance is read-only.
		/// </summary>
		public StandardTextParagraphProperties Clone()
		{
			return new StandardTextParagraphProperties(this, false);
		}

		/// <summary>
		/// If this instance is already read-only it is returned as is, so repeated calls create no
		/// new objects. Otherwise a new read-only instance is built from this one.
		/// </summary>
		public StandardTextParagraphProperties AsReadOnly()
		{
			if (!IsReadOnly)
				return new StandardTextParagraphProperties(this, true);
			return this;
		}

		/// <summary>
		/// Shared by Clone and AsReadOnly. It only forwards the source instance and the flag to the
		/// base constructor.
		/// </summary>
		private StandardTextParagraphProperties(StandardTextParagraphProperties other, bool bReadOnly)
			: base(other, bReadOnly)
		{
		}

	} // class StandardTextParagraphProperties

} // namespace Sytato.Utility.Windows
