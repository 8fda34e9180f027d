/*
 * A rich-text data element that points at a data-type reference, optionally narrowed to a list of
 * field names. The copy constructor and InheritFrom share one helper that fills only properties
 * still null from another RichTextReference, and the XML overrides turn both values into the
 * Reference and ReferenceFields attributes after the base class handles its own.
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
	public class RichTextReference : RichTextData
	{
		public RichTextReference()
		{
		}

		public DataTypeReference Reference { get; set; }
		public ReadOnlyCollection<string> ReferenceFields { get; set; }

		/// <summary>
		/// Takes values only when elem is a RichTextReference or a subclass, and values already set
		/// here win; the base class inherits its own properties for any element type.
		/// </summary>
		public override void InheritFrom(RichTextElement elem)
		{
			var withRichTextReference = elem as RichTextReference;
			if (withRichTextReference != null)
				InheritReferenceProperties(withRichTextReference, this);
			base.InheritFrom(elem);
		}

		/// <summary>
		/// The base copy leaves both properties null, so the helper copies both, and the clone
		/// shares the same reference and list objects.
		/// </summary>
		protected RichTextReference(RichTextReference elem)
			: base(elem)
		{
			InheritReferenceProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextReference(this);
		}

		protected override string XmlName
		{
			get { return "Reference"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			if (Reference != null)
				writer.WriteAttribute(RichTextAttributeName.Reference, Reference.SaveToString());
			// Fields Name and Title are written as Name;Title, while an empty list is left out
			// entirely.
			if (ReferenceFields != null && ReferenceFields.Count != 0)
				writer.WriteAttribute(RichTextAttributeName.ReferenceFields, StringUtility.Join(ReferenceFields, ";"));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			Reference = serializer.LoadReference(reader.GetAttribute(RichTextAttributeName.Reference));
			ReferenceFields = cache.GetStrings(reader.GetAttribute(RichTextAttributeName.ReferenceFields));
		}

		static void InheritReferenceProperties(RichTextReference from, RichTextReference to)
		{
			if (to.Reference == null)
				to.Reference = from.Reference;
			if (to.ReferenceFields == null)
				to.ReferenceFields = from.ReferenceFields;
		}
	}
}
