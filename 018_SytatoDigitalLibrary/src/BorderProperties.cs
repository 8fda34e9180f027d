using Sytato.Utility;
using System;
using System.Xml.Linq;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// The border properties of a bordered theme resource.
	/// </summary>
	[ObjectiveCVisible]
	public struct BorderProperties
	{
		#region XElement names for the various properties

		/// <summary>
		/// The name of the XElement to hold the BorderStyle enumeration.
		/// </summary>
		private const string c_strBorderStyleName = "border-style";

		/// <summary>
		/// The name of the XElement to hold the Width of the border.
		/// </summary>
		private const string c_strBorderWidthName = "border-width";

		/// <summary>
		/// The name of the XElement to hold the border color.
		/// </summary>
		private const string c_strColorName = "color";

		/// <summary>
		/// The name of the XElement to hold the CornerRadius of the corners.
		/// </summary>
		private const string c_strCornerRadiusName = "corner-radius";

		/// <summary>
		/// The name of the element to hold the LineCount value.
		/// </summary>
		private const string c_strLineCountName = "line-count";

		/// <summary>
		/// The name of the XElement that holds the line options.
		/// </summary>
		private const string c_strLineOptionsName = "line-options";

		#endregion

		#region Member variables

		/// <summary>
		/// The border style.
		/// </summary>
		private BorderStyle m_style;

		/// <summary>
		/// The Line options. Defines the edges of the border that will be displayed.
		/// </summary>
		private LineOptions m_options;

		/// <summary>
		/// The color of the border.
		/// </summary>
		private Color32 m_color;

		/// <summary>
		/// The border width.
		/// </summary>
		private double m_fWidth;

		/// <summary>
		/// The corner radius.
		/// </summary>
		private double m_fCornerRadius;

		/// <summary>
		/// The number of lines in the border.
		/// </summary>
		private int m_nLineCount;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="BorderProperties"/> struct.
		/// </summary>
		/// <param name="style">The style.</param>
		/// <param name="options">The options.</param>
		/// <param name="borderWidth">Width of the border in pixels.</param>
		/// <param name="color">The color.</param>
		/// <param name="cornerRadius">The corner radius.</param>
		public BorderProperties(BorderStyle style, LineOptions options, double borderWidth, Color32 color, double cornerRadius) : this(style, options, borderWidth, color, cornerRadius, 1)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:BorderProperties"/> struct.
		/// </summary>
		/// <param name="style">The style.</param>
		/// <param name="options">The options.</param>
		/// <param name="borderWidth">Width of the border in pixels.</param>
		/// <param name="color">The color.</param>
		/// <param name="cornerRadius">The corner radius.</param>
		/// <param name="lineCount">The number of lines to be drawn.</param>
		public BorderProperties(BorderStyle style, LineOptions options, double borderWidth, Color32 color, double cornerRadius, int lineCount)
		{
			// The constructor stores every value as given. It does not apply the LineCount check
			// of at least 1, so zero or negative counts can be set this way. The five-argument
			// overload passes 1.
			m_style = style;
			m_options = options;
			m_fWidth = borderWidth;
			m_color = color;
			m_fCornerRadius = cornerRadius;
			m_nLineCount = lineCount;
		}

		#endregion

		#region Public Properties

		public BorderStyle BorderStyle
		{
			get
			{
				return m_style;
			}
			set
			{
				m_style = value;
			}
		}

		public LineOptions LineOptions
		{
			get
			{
				return m_options;
			}
			set
			{
				m_options = value;
			}
		}

		public double BorderWidth
		{
			get
			{
				return m_fWidth;
			}
			set
			{
				m_fWidth = value;
			}
		}

		public double CornerRadius
		{
			get
			{
				return m_fCornerRadius;
			}
			set
			{
				m_fCornerRadius = value;
			}
		}

		public Color32 Color
		{
			get
			{
				return m_color;
			}
			set
			{
				m_color = value;
			}
		}

		public int LineCount
		{
			get
			{
				return m_nLineCount;
			}
			set
			{
				// The setter rejects 0 and negatives, so 1 is allowed despite the message text.
				if (value < 1)
				{
					throw new ArgumentException("LineCount must be greater than 1.", "value");
				}

				m_nLineCount = value;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Every attribute is optional. A missing one yields zero for its value: enum value 0, ARGB
		/// 0, width 0.0, radius 0.0 and line count 0.
		/// </summary>
		internal static BorderProperties LoadFrom(XElement xElement)
		{
			var lineStyleString = (string)xElement.Attribute(c_strBorderStyleName);
			// The enum is stored by its name, as SaveTo writes it. A missing attribute gives the
			// enum member whose value is 0.
			var lineStyle = (lineStyleString != null) ? (int)EnumUtility.Parse<BorderStyle>(lineStyleString) : 0;

			var lineOptionsString = (string)xElement.Attribute(c_strLineOptionsName);
			var lineOptions = (lineOptionsString != null) ? (int)EnumUtility.Parse<LineOptions>(lineOptionsString) : 0;

			// The color is held as a single signed ARGB integer. A missing attribute gives
			// FromArgb(0).
			var color = Color32.FromArgb((int?)xElement.Attribute(c_strColorName) ?? 0);

			// This goes through the constructor, not the LineCount setter, so a missing line-count
			// attribute loads as 0 without throwing.
			return new BorderProperties((BorderStyle)lineStyle, (LineOptions)lineOptions, (double?)xElement.Attribute(c_strBorderWidthName) ?? 0.0, color, (double?)xElement.Attribute(c_strCornerRadiusName) ?? 0.0, (int?)xElement.Attribute(c_strLineCountName) ?? 0);
		}

		/// <summary>
		/// Attributes are added, not replaced. LINQ to XML throws if the element already has an
		/// attribute of the same name, so call this once per fresh element.
		/// </summary>
		internal void SaveTo(XElement xElement)
		{
			// The enums are written through ToString as member names, which LoadFrom parses back
			// with EnumUtility.Parse.
			xElement.Add(new XAttribute(c_strBorderStyleName, this.BorderStyle));
			xElement.Add(new XAttribute(c_strBorderWidthName, this.BorderWidth));
			// ToArgb here is paired with FromArgb in LoadFrom. Both sides must use the same
			// integer layout.
			xElement.Add(new XAttribute(c_strColorName, this.Color.ToArgb()));
			xElement.Add(new XAttribute(c_strCornerRadiusName, this.CornerRadius));
			xElement.Add(new XAttribute(c_strLineCountName, this.LineCount));
			xElement.Add(new XAttribute(c_strLineOptionsName, this.LineOptions));
		}

		#endregion
	}
}
