/*
 * A milestone start that also carries a list of data-type references. The copy constructor and
 * InheritFrom share one helper that copies References only when this element has none yet, and the
 * XML overrides store the list as one References attribute after the base milestone start writes
 * or reads its attributes.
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
	[global::System.CodeDom.Compiler.GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextReferenceMilestoneStart : RichTextMilestoneStart
	{
		public RichTextReferenceMilestoneStart()
		{
		}

		public ReadOnlyCollection<DataTypeReference> References { get; set; }

		/// <summary>
		/// Only another RichTextReferenceMilestoneStart can supply References, and an existing list
		/// is kept; the base class then inherits its own properties.
		/// </summary>
		public override void InheritFrom(RichTextElement elem)
		{
			var withRichTextReferenceMilestoneStart = elem as RichTextReferenceMilestoneStart;
			if (withRichTextReferenceMilestoneStart != null)
				InheritReferenceMilestoneStartProperties(withRichTextReferenceMilestoneStart, this);
			base.InheritFrom(elem);
		}

		protected RichTextReferenceMilestoneStart(RichTextReferenceMilestoneStart elem)
			: base(elem)
		{
			InheritReferenceMilestoneStartProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextReferenceMilestoneStart(this);
		}

		protected override string XmlName
		{
			get { return "ReferenceMilestoneStart"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			// Each reference is saved with SaveToString and joined by single spaces, so references
			// A and B become A B; an empty list writes an empty string, which LoadReferences reads
			// back as null.
			if (References != null)
				writer.WriteAttribute(RichTextAttributeName.References, StringUtility.Join(References.Select(r => r.SaveToString()), " "));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			References = serializer.LoadReferences(reader.GetAttribute(RichTextAttributeName.References));
		}

		static void InheritReferenceMilestoneStartProperties(RichTextReferenceMilestoneStart from, RichTextReferenceMilestoneStart to)
		{
			if (to.References == null)
				to.References = from.References;
		}
	}
}
