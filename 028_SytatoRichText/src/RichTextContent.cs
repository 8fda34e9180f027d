using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>
	/// Abstract base class for all elements that exist in textual form (as opposed to raw
	/// data).  This is analagous to the WPF System.Windows.Documents.TextElement class.
	/// </summary>
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public abstract partial class RichTextContent : RichTextTaggedElement
	{
		#region Attached Properties

		#region Language

		/// <summary>
		/// Gets or sets the language of the family.  The value is a <see
		/// cref="LanguageName"/> object that has a <see cref="LanguageName.IanaCode"/> of
		/// "en", "fr", etc.
		/// </summary>
		/// <remarks>If a <see cref="RichTextContent"/> object's <see
		/// cref="Language"/> property has not been set, it inherits its value from its
		/// nearest ancestor with a set value.  If no ancestor has a set value, the default
		/// value is <see cref="LanguageName.WesternEnglish"/>.  Setting the value to
		/// <b>null</b> causes the property to inherit its value from its ancestor.</remarks>
		public LanguageName? Language
		{
			get { return GetValue(LanguageProperty); }
			set { SetValue(LanguageProperty, value); }
		}

		static readonly RichTextProperty<LanguageName?, LanguageName> LanguageProperty =
			RichTextPropertyElement.RegisterValueProperty<LanguageName>();

		#endregion

		#region FontFamily

		/// <summary>
		/// Gets or sets the first name specified in the family list of the font.
		/// </summary>
		/// <remarks>If a <see cref="RichTextContent"/> object's <see
		/// cref="FontFamily"/> property has not been set, it inherits its value from its
		/// nearest ancestor with a set value.  If no ancestor has a set value, the value is
		/// a platform-specific value.  Setting the value to <b>null</b> causes the
		/// property to inherit its value from its ancestor.</remarks>
		public string FontFamily
		{
			get { return GetValue(FontFamilyProperty); }
			set { SetValue(FontFamilyProperty, value); }
		}

		static readonly RichTextProperty<string, string> FontFamilyProperty =
			RichTextPropertyElement.RegisterReferenceProperty<string>();

		#endregion

		#region FontSize

		/// <summary>
		/// Gets or sets the size of the font in logical pixels.
		/// </summary>
		/// <remarks>The <see cref="FontSize"/> property specifies the size of the font by
		/// using device-independent units.  If a <see cref="RichTextContent"/> object's
		/// <see cref="FontSize"/> property has not been set, it inherits its value from its
		/// nearest ancestor with a set value.  If no ancestor has a set value, the value is
		/// a platform-specific value.  Setting the value to <b>null</b> causes the property
		/// to inherit its value from its ancestor.</remarks>
		public double? FontSize
		{
			get { return GetValue(FontSizeProperty); }
			set { SetValue(FontSizeProperty, value); }
		}

		static readonly RichTextProperty<double?, double> FontSizeProperty =
			RichTextPropertyElement.RegisterValueProperty<double>();

		#endregion

		#region FontItalic

		/// <summary>
		/// Gets or sets a value that indicates that the text should be italicized.
		/// </summary>
		/// <remarks>If a <see cref="RichTextContent"/> object's <see
		/// cref="FontItalic"/> property has not been set, it inherits its value from its
		/// nearest ancestor with a set value.  If no ancestor has a set value, the value is
		/// <b>false</b>.  Setting the value to <b>null</b> causes the property to inherit
		/// its value from its ancestor.</remarks>
		public bool? FontItalic
		{
			get { return GetValue(FontItalicProperty); }
			set { SetValue(FontItalicProperty, value); }
		}

		static readonly RichTextProperty<bool?, bool> FontItalicProperty =
			RichTextPropertyElement.RegisterValueProperty<bool>();

		#endregion

		#region FontBold

		/// <summary>
		/// Gets or sets a value that indicates that the text should be bolded.
		/// </summary>
		/// <remarks>If a <see cref="RichTextContent"/> object's <see cref="FontBold"/>
		/// property has not been set, it inherits its value from its nearest ancestor with
		/// a set value.  If no ancestor has a set value, the value is <b>false</b>.
		/// Setting the value to <b>null</b> causes the property to inherit its value from
		/// its ancestor.</remarks>
		public bool? FontBold
		{
			get { return GetValue(FontBoldProperty); }
			set { SetValue(FontBoldProperty, value); }
		}

		static readonly RichTextProperty<bool?, bool> FontBoldProperty =
			RichTextPropertyElement.RegisterValueProperty<bool>();

		#endregion

		#region FontColor

		/// <summary>
		/// Gets or sets a value that indicates the how the text is colored.
		/// </summary>
		/// <remarks><para>If a <see cref="RichTextContent"/> object's <see
		/// cref="FontColor"/> property has not been set, it inherits its value from its
		/// nearest ancestor with a set value.  If no ancestor has a set value, the value is
		/// a platform specific color.  Setting the value to <b>null</b> causes the
		/// property to inherit its value from its ancestor.</para></remarks>
		public Color32? FontColor
		{
			get { return GetValue(FontColorProperty); }
			set { SetValue(FontColorProperty, value); }
		}

		static readonly RichTextProperty<Color32?, Color32> FontColorProperty =
			RichTextPropertyElement.RegisterValueProperty<Color32>();

		#endregion

		#region BackgroundColor

		/// <summary>
		/// Gets or sets a value that indicates the background color that is applied behind the text.
		/// </summary>
		/// <remarks><para>If a <see cref="RichTextContent"/> object's <see
		/// cref="BackgroundColor"/> property has not been set, it inherits its value from
		/// its nearest ancestor with a set value.  If no ancestor has a set value, the
		/// default value is transparent.  Setting the value to <b>null</b> causes the
		/// property to inherit its value from its ancestor.</para></remarks>
		public Color32? BackgroundColor
		{
			get { return GetValue(BackgroundColorProperty); }
			set { SetValue(BackgroundColorProperty, value); }
		}

		static readonly RichTextProperty<Color32?, Color32> BackgroundColorProperty =
			RichTextPropertyElement.RegisterValueProperty<Color32>();

		#endregion

		#region FontVariant

		/// <summary>
		/// Gets or sets a value that indicates the font variant of text.
		/// </summary>
		/// <remarks><para>If a <see cref="RichTextContent"/> object's <see
		/// cref="FontVariant"/> property has not been set, it inherits its value from its
		/// nearest ancestor with a set value.  If no ancestor has a set value, the default
		/// value is <see cref="RichTextFontVariant.Normal"/>.  Setting the value to
		/// <b>null</b> causes the property to inherit its value from its ancestor.</para></remarks>
		public RichTextFontVariant? FontVariant
		{
			get { return GetValue(FontVariantProperty); }
			set { SetValue(FontVariantProperty, value); }
		}

		static readonly RichTextProperty<RichTextFontVariant?, RichTextFontVariant> FontVariantProperty =
			RichTextPropertyElement.RegisterValueProperty<RichTextFontVariant>();

		#endregion

		#region FontCapitals

		/// <summary>
		/// Gets or sets a value that indicates the capitalization applied to text.
		/// </summary>
		/// <remarks><para>If a <see cref="RichTextContent"/> object's <see
		/// cref="FontCapitals"/> property has not been set, it inherits its value from its
		/// nearest ancestor with a set value.  If no ancestor has a set value, the default
		/// value is <see cref="RichTextFontCapitals.Normal"/>.  Setting the value to
		/// <b>null</b> causes the property to inherit its value from its ancestor.</para></remarks>
		public RichTextFontCapitals? FontCapitals
		{
			get { return GetValue(FontCapitalsProperty); }
			set { SetValue(FontCapitalsProperty, value); }
		}

		static readonly RichTextProperty<RichTextFontCapitals?, RichTextFontCapitals> FontCapitalsProperty =
			RichTextPropertyElement.RegisterValueProperty<RichTextFontCapitals>();

		#endregion

		#region FontNumeralStyle

		/// <summary>
		/// Gets or sets a value that indicates the numeral style applied to text.
		/// </summary>
		/// <remarks><para>If a <see cref="RichTextContent"/> object's <see
		/// cref="FontNumeralStyle"/> property has not been set, it inherits its value from
		/// its nearest ancestor with a set value.  If no ancestor has a set value, the
		/// default value is <see cref="RichTextFontNumeralStyle.Normal"/>.  Setting the
		/// value to <b>null</b> causes the property to inherit its value from its
		/// ancestor.</para></remarks>
		public RichTextFontNumeralStyle? FontNumeralStyle
		{
			get { return GetValue(FontNumeralStyleProperty); }
			set { SetValue(FontNumeralStyleProperty, value); }
		}

		static readonly RichTextProperty<RichTextFontNumeralStyle?, RichTextFontNumeralStyle> FontNumeralStyleProperty =
			RichTextPropertyElement.RegisterValueProperty<RichTextFontNumeralStyle>();

		#endregion

		#region FlowDirection

		/// <summary>
		/// Gets or sets a value that indicates the direction that the content flows.
		/// </summary>
		/// <remarks><para>If a <see cref="RichTextContent"/> object's <see
		/// cref="FlowDirection"/> property has not been set, it inherits its value from its
		/// nearest ancestor with a set value.  If no ancestor has a set value, the default
		/// value is <see cref="RichTextFlowDirection.LeftToRight"/>.  Setting the value to
		/// <b>null</b> causes the property to inherit its value from its ancestor.</para></remarks>
		public RichTextFlowDirection? FlowDirection
		{
			get { return GetValue(FlowDirectionProperty); }
			set { SetValue(FlowDirectionProperty, value); }
		}

		static readonly RichTextProperty<RichTextFlowDirection?, RichTextFlowDirection> FlowDirectionProperty =
			RichTextPropertyElement.RegisterValueProperty<RichTextFlowDirection>();

		#endregion

		#region HasUnderline

		/// <summary>
		/// Gets or sets a value that indicates that the text should be underlined.
		/// </summary>
		/// <remarks>If a <see cref="RichTextContent"/> object's <see
		/// cref="HasUnderline"/> property has not been set, it inherits its value from its
		/// nearest ancestor with a set value.  If no ancestor has a set value, the value is
		/// <b>false</b>.  Setting the value to <b>null</b> causes the property to inherit
		/// its value from its ancestor.</remarks>
		public bool? HasUnderline
		{
			get { return GetValue(HasUnderlineProperty); }
			set { SetValue(HasUnderlineProperty, value); }
		}

		static readonly RichTextProperty<bool?, bool> HasUnderlineProperty =
			RichTextPropertyElement.RegisterValueProperty<bool>();

		#endregion

		#region HasStrikethrough

		/// <summary>
		/// Gets or sets a value that indicates that the text should have a line through it.
		/// </summary>
		/// <remarks>If a <see cref="RichTextContent"/> object's <see
		/// cref="HasStrikethrough"/> property has not been set, it inherits its value from
		/// its nearest ancestor with a set value.  If no ancestor has a set value, the value
		/// is <b>false</b>.  Setting the value to <b>null</b> causes the property to
		/// inherit its value from its ancestor.</remarks>
		public bool? HasStrikethrough
		{
			get { return GetValue(HasStrikethroughProperty); }
			set { SetValue(HasStrikethroughProperty, value); }
		}

		static readonly RichTextProperty<bool?, bool> HasStrikethroughProperty =
			RichTextPropertyElement.RegisterValueProperty<bool>();

		#endregion

		#region NamedStyle

		/// <summary>
		/// This is a custom named RichText format.
		/// </summary>
		/// <remarks>If a <see cref="RichTextContent"/> object's <see
		/// cref="NamedStyle"/> property has not been set, it inherits its value from its
		/// nearest ancestor with a set value.  If no ancestor has a set value, the value
		/// is <b>null</b>.  Setting the value to <b>null</b> causes the property to
		/// inherit its value from its ancestor.</remarks>
		public string NamedStyle
		{
			get { return GetValue(NamedStyleProperty); }
			set { SetValue(NamedStyleProperty, value); }
		}

		static readonly RichTextProperty<string, string> NamedStyleProperty =
			RichTextPropertyElement.RegisterReferenceProperty<string>();

		#endregion

		#endregion
	}
}
