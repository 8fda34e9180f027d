/*
 * An inline-start element that opens a span tied to one data-type reference, optionally restricted
 * to named fields. The copy constructor and InheritFrom both use InheritReferenceStartProperties,
 * which fills Reference and ReferenceFields only where this element has none, and the XML
 * overrides map the two to attributes after the base inline start has handled its own.
 */
namespace Sytato.DataTypes.RichText
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.ComponentModel;
	using global::System.Globalization;
	using global::System.Xml;
	using global::System.Xml.Serialization;
	using global::Sytato.DataTypes;
	using global::Sytato.RichText;
	using global::System.Text;
	using global::System.Collections.ObjectModel;
	using global::Sytato.Utility;
	using global::System.Linq;
	// ReSharper disable All
	[global::Sytato.Utility.ObjectiveCVisible]
	[global::System.CodeDom.Compiler.GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextReferenceStart : RichTextInlineStart
	{
		public RichTextReferenceStart()
		{
		}

		public DataTypeReference Reference { get; set; }
		public ReadOnlyCollection<string> ReferenceFields { get; set; }

		public override void InheritFrom(RichTextElement elem)
		{
			var withRichTextReferenceStart = elem as RichTextReferenceStart;
			if (withRichTextReferenceStart != null)
				InheritReferenceStartProperties(withRichTextReferenceStart, this);
			base.InheritFrom(elem);
		}

		protected RichTextReferenceStart(RichTextReferenceStart elem)
			: base(elem)
		{
			// The base copy leaves both properties null, so the helper copies both; the clone
			// shares the same reference and field list objects.
			InheritReferenceStartProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextReferenceStart(this);
		}

		protected override string XmlName
		{
			get { return "ReferenceStart"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			if (Reference != null)
				writer.WriteAttribute(RichTextAttributeName.Reference, Reference.SaveToString());
			// Fields Id and Name are joined as Id;Name, and an empty list writes nothing.
			if (ReferenceFields != null && ReferenceFields.Count != 0)
				writer.WriteAttribute(RichTextAttributeName.ReferenceFields, StringUtility.Join(ReferenceFields, ";"));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			// Reading overwrites both values; a missing Reference attribute yields null, and for a
			// non-strict serializer an unloadable one is logged and also yields null.
			Reference = serializer.LoadReference(reader.GetAttribute(RichTextAttributeName.Reference));
			ReferenceFields = cache.GetStrings(reader.GetAttribute(RichTextAttributeName.ReferenceFields));
		}

		static void InheritReferenceStartProperties(RichTextReferenceStart from, RichTextReferenceStart to)
		{
			if (to.Reference == null)
				to.Reference = from.Reference;
			if (to.ReferenceFields == null)
				to.ReferenceFields = from.ReferenceFields;
		}
	}
}
