/*
 * Gives RichTextContent its copying, comparing, resetting and XML round-trip logic for the
 * fourteen formatting properties declared in the class's other part. Every bulk helper here walks
 * the same fixed list of properties in the same order, so a property added to the class must also
 * be added to each helper and to both attribute methods. Copying runs through InheritFrom and the
 * copy constructor, which both call InheritContentProperties. The serialization overrides run the
 * base class's writer or reader first and then handle these attributes.
 */
using Sytato.Utility;

namespace Sytato.RichText
{
	public partial class RichTextContent
	{
		/// <summary>
		/// Returns the result of CloneCore cast to RichTextContent; the cast throws
		/// InvalidCastException if a subclass's CloneCore returns an element that is not
		/// RichTextContent.
		/// </summary>
		public RichTextContent Clone()
		{
			return (RichTextContent) CloneCore();
		}

		/// <summary>
		/// Content properties are copied only when elem is itself a RichTextContent; any other
		/// element, such as a RichTextEndElement, skips straight to the base call. This class's
		/// properties are handled before the base class's.
		/// </summary>
		public override void InheritFrom(RichTextElement elem)
		{
			RichTextContent content = elem as RichTextContent;
			if (content != null)
				InheritContentProperties(content, this);
			base.InheritFrom(elem);
		}

		/// <summary>
		/// Calls InheritProperty once for each of the fourteen properties, from 'from' to 'to'. The
		/// per-property rule is decided inside RichTextPropertyElement.InheritProperty. Neither
		/// argument is checked for null here.
		/// </summary>
		public static void InheritContentProperties(RichTextContent from, RichTextContent to)
		{
			RichTextPropertyElement.InheritProperty(LanguageProperty, from, to);
			RichTextPropertyElement.InheritProperty(FontFamilyProperty, from, to);
			RichTextPropertyElement.InheritProperty(FontSizeProperty, from, to);
			RichTextPropertyElement.InheritProperty(FontItalicProperty, from, to);
			RichTextPropertyElement.InheritProperty(FontBoldProperty, from, to);
			RichTextPropertyElement.InheritProperty(FontColorProperty, from, to);
			RichTextPropertyElement.InheritProperty(BackgroundColorProperty, from, to);
			RichTextPropertyElement.InheritProperty(FontVariantProperty, from, to);
			RichTextPropertyElement.InheritProperty(FontCapitalsProperty, from, to);
			RichTextPropertyElement.InheritProperty(FontNumeralStyleProperty, from, to);
			RichTextPropertyElement.InheritProperty(FlowDirectionProperty, from, to);
			RichTextPropertyElement.InheritProperty(HasUnderlineProperty, from, to);
			RichTextPropertyElement.InheritProperty(HasStrikethroughProperty, from, to);
			RichTextPropertyElement.InheritProperty(NamedStyleProperty, from, to);
		}

		/// <summary>
		/// Uses the same property list as InheritContentProperties but routes each property through
		/// RichTextPropertyElement.DistributeProperty, which decides how the value moves between
		/// the two elements.
		/// </summary>
		public static void DistributeContentProperties(RichTextContent from, RichTextContent to)
		{
			RichTextPropertyElement.DistributeProperty(LanguageProperty, from, to);
			RichTextPropertyElement.DistributeProperty(FontFamilyProperty, from, to);
			RichTextPropertyElement.DistributeProperty(FontSizeProperty, from, to);
			RichTextPropertyElement.DistributeProperty(FontItalicProperty, from, to);
			RichTextPropertyElement.DistributeProperty(FontBoldProperty, from, to);
			RichTextPropertyElement.DistributeProperty(FontColorProperty, from, to);
			RichTextPropertyElement.DistributeProperty(BackgroundColorProperty, from, to);
			RichTextPropertyElement.DistributeProperty(FontVariantProperty, from, to);
			RichTextPropertyElement.DistributeProperty(FontCapitalsProperty, from, to);
			RichTextPropertyElement.DistributeProperty(FontNumeralStyleProperty, from, to);
			RichTextPropertyElement.DistributeProperty(FlowDirectionProperty, from, to);
			RichTextPropertyElement.DistributeProperty(HasUnderlineProperty, from, to);
			RichTextPropertyElement.DistributeProperty(HasStrikethroughProperty, from, to);
			RichTextPropertyElement.DistributeProperty(NamedStyleProperty, from, to);
		}

		/// <summary>
		/// Calls ClearValue for each of the fourteen content properties on element; a null element
		/// throws NullReferenceException at the first call.
		/// </summary>
		public static void ClearContentProperties(RichTextContent element)
		{
			element.ClearValue(LanguageProperty);
			element.ClearValue(FontFamilyProperty);
			element.ClearValue(FontSizeProperty);
			element.ClearValue(FontItalicProperty);
			element.ClearValue(FontBoldProperty);
			element.ClearValue(FontColorProperty);
			element.ClearValue(BackgroundColorProperty);
			element.ClearValue(FontVariantProperty);
			element.ClearValue(FontCapitalsProperty);
			element.ClearValue(FontNumeralStyleProperty);
			element.ClearValue(FlowDirectionProperty);
			element.ClearValue(HasUnderlineProperty);
			element.ClearValue(HasStrikethroughProperty);
			element.ClearValue(NamedStyleProperty);
		}

		/// <summary>
		/// Compares through the public getters and sets the property on 'to' to null wherever it
		/// equals the one on 'from'. By the property docs, null makes the property inherit again.
		/// Example: from.FontSize 12 and to.FontSize 12 leaves to.FontSize null, while to.FontBold
		/// true against from.FontBold false stays true. Two nulls count as equal, so null stays
		/// null. Strings compare by value.
		/// </summary>
		public static void ClearMatchingContentProperties(RichTextContent from, RichTextContent to)
		{
			if (to.Language == from.Language)
				to.Language = null;
			if (to.FontFamily == from.FontFamily)
				to.FontFamily = null;
			if (to.FontSize == from.FontSize)
				to.FontSize = null;
			if (to.FontItalic == from.FontItalic)
				to.FontItalic = null;
			if (to.FontBold == from.FontBold)
				to.FontBold = null;
			if (to.FontColor == from.FontColor)
				to.FontColor = null;
			if (to.BackgroundColor == from.BackgroundColor)
				to.BackgroundColor = null;
			if (to.FontVariant == from.FontVariant)
				to.FontVariant = null;
			if (to.FontCapitals == from.FontCapitals)
				to.FontCapitals = null;
			if (to.FontNumeralStyle == from.FontNumeralStyle)
				to.FontNumeralStyle = null;
			if (to.FlowDirection == from.FlowDirection)
				to.FlowDirection = null;
			if (to.HasUnderline == from.HasUnderline)
				to.HasUnderline = null;
			if (to.HasStrikethrough == from.HasStrikethrough)
				to.HasStrikethrough = null;
			if (to.NamedStyle == from.NamedStyle)
				to.NamedStyle = null;
		}

		/// <summary>
		/// Nullable values use lifted equality, so two nulls are equal and null against a value is
		/// unequal. Strings compare by value. The chain stops at the first mismatch.
		/// </summary>
		public static bool ContentPropertiesAreEqual(RichTextContent left, RichTextContent right)
		{
			return left.Language == right.Language &&
				left.FontFamily == right.FontFamily &&
				left.FontSize == right.FontSize &&
				left.FontItalic == right.FontItalic &&
				left.FontBold == right.FontBold &&
				left.FontColor == right.FontColor &&
				left.BackgroundColor == right.BackgroundColor &&
				left.FontVariant == right.FontVariant &&
				left.FontCapitals == right.FontCapitals &&
				left.FontNumeralStyle == right.FontNumeralStyle &&
				left.FlowDirection == right.FlowDirection &&
				left.HasUnderline == right.HasUnderline &&
				left.HasStrikethrough == right.HasStrikethrough &&
				left.NamedStyle == right.NamedStyle;
		}

		/// <summary>
		/// Base attributes are written first, then these fourteen in fixed order. FontFamily and
		/// NamedStyle are passed as raw strings, while the rest go through
		/// RichTextSerializer.ToString.
		/// </summary>
		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);

			writer.WriteAttribute(RichTextAttributeName.Language, RichTextSerializer.ToString(Language));
			writer.WriteAttribute(RichTextAttributeName.FontFamily, FontFamily);
			writer.WriteAttribute(RichTextAttributeName.FontSize, RichTextSerializer.ToString(FontSize));
			writer.WriteAttribute(RichTextAttributeName.FontItalic, RichTextSerializer.ToString(FontItalic));
			writer.WriteAttribute(RichTextAttributeName.FontBold, RichTextSerializer.ToString(FontBold));
			writer.WriteAttribute(RichTextAttributeName.FontColor, RichTextSerializer.ToString(FontColor));
			writer.WriteAttribute(RichTextAttributeName.BackgroundColor, RichTextSerializer.ToString(BackgroundColor));
			writer.WriteAttribute(RichTextAttributeName.FontVariant, RichTextSerializer.ToString(FontVariant));
			writer.WriteAttribute(RichTextAttributeName.FontCapitals, RichTextSerializer.ToString(FontCapitals));
			writer.WriteAttribute(RichTextAttributeName.FontNumeralStyle, RichTextSerializer.ToString(FontNumeralStyle));
			writer.WriteAttribute(RichTextAttributeName.FlowDirection, RichTextSerializer.ToString(FlowDirection));
			writer.WriteAttribute(RichTextAttributeName.HasUnderline, RichTextSerializer.ToString(HasUnderline));
			writer.WriteAttribute(RichTextAttributeName.HasStrikethrough, RichTextSerializer.ToString(HasStrikethrough));
			writer.WriteAttribute(RichTextAttributeName.NamedStyle, NamedStyle);
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);

			// When the Language attribute is absent, GetAttribute yields null and the value falls
			// back to the reader's xml:lang.
			Language = RichTextSerializer.ToLanguage(reader.GetAttribute(RichTextAttributeName.Language) ?? reader.GetXmlLang());
			// FontFamily goes through cache.CacheString, whereas NamedStyle below is assigned the
			// raw attribute string. Every property is assigned unconditionally, so any value set
			// before this call is replaced by the converted attribute result.
			FontFamily = cache.CacheString(reader.GetAttribute(RichTextAttributeName.FontFamily));
			FontSize = RichTextSerializer.ToDouble(reader.GetAttribute(RichTextAttributeName.FontSize));
			FontItalic = RichTextSerializer.ToBoolean(reader.GetAttribute(RichTextAttributeName.FontItalic));
			FontBold = RichTextSerializer.ToBoolean(reader.GetAttribute(RichTextAttributeName.FontBold));
			FontColor = RichTextSerializer.ToColor(reader.GetAttribute(RichTextAttributeName.FontColor));
			BackgroundColor = RichTextSerializer.ToColor(reader.GetAttribute(RichTextAttributeName.BackgroundColor));
			FontVariant = RichTextSerializer.ToFontVariant(reader.GetAttribute(RichTextAttributeName.FontVariant));
			FontCapitals = RichTextSerializer.ToFontCapitals(reader.GetAttribute(RichTextAttributeName.FontCapitals));
			FontNumeralStyle = RichTextSerializer.ToFontNumeralStyle(reader.GetAttribute(RichTextAttributeName.FontNumeralStyle));
			FlowDirection = RichTextSerializer.ToFlowDirection(reader.GetAttribute(RichTextAttributeName.FlowDirection));
			HasUnderline = RichTextSerializer.ToBoolean(reader.GetAttribute(RichTextAttributeName.HasUnderline));
			HasStrikethrough = RichTextSerializer.ToBoolean(reader.GetAttribute(RichTextAttributeName.HasStrikethrough));
			NamedStyle = reader.GetAttribute(RichTextAttributeName.NamedStyle);
		}

		/// <summary>
		/// The constructor is internal, so only types in this assembly can derive from this
		/// abstract class.
		/// </summary>
		internal RichTextContent()
		{
		}

		/// <summary>
		/// Copy constructor: base(elem) runs first, then the fourteen content properties are copied
		/// from elem through InheritContentProperties.
		/// </summary>
		internal RichTextContent(RichTextContent elem)
			: base(elem)
		{
			InheritContentProperties(elem, this);
		}
	}
}
