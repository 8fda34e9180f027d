using System.Collections.ObjectModel;
using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextParagraph : RichTextBorderedBlock
	{
		public RichTextParagraph()
		{
		}

		/// <summary>
		/// This paragraph would be the first paragraph of the fragment if the fragment were to be output as a complete document.
		/// </summary>
		public bool? IsFragmentStart
		{
			get { return GetValue(IsFragmentStartProperty); }
			set { SetValue(IsFragmentStartProperty, value); }
		}

		/// <summary>
		/// This paragraph would be the last paragraph of the fragment if the fragment were to be output as a complete document.
		/// </summary>
		public bool? IsFragmentEnd
		{
			get { return GetValue(IsFragmentEndProperty); }
			set { SetValue(IsFragmentEndProperty, value); }
		}

		public bool? KeepWithNext
		{
			get { return GetValue(KeepWithNextProperty); }
			set { SetValue(KeepWithNextProperty, value); }
		}

		public double? TextIndent
		{
			get { return GetValue(TextIndentProperty); }
			set { SetValue(TextIndentProperty, value); }
		}

		/// <summary>
		/// Tab stop positions. At least one must be specified to have an effect. Download the RichText specification for a more detailed description of tab stops.
		/// </summary>
		public ReadOnlyCollection<RichTextTabStop> TabStops
		{
			get { return GetValue(TabStopsProperty); }
			set { SetValue(TabStopsProperty, value); }
		}

		/// <summary>
		/// <i>This property is true for all instances of this type.</i>
		/// </summary>
		public sealed override bool IsStart
		{
			get { return true; }
		}

		public sealed override bool Accept(IRichTextVisitor visitor)
		{
			return visitor.Visit(this);
		}

		public RichTextParagraph Clone()
		{
			return (RichTextParagraph) CloneCore();
		}

		/// <summary>
		/// Inherits each property value that hasn't already been set.
		/// </summary>
		/// <param name="elem">The element from which this element should inherit.</param>
		public override void InheritFrom(RichTextElement elem)
		{
			RichTextParagraph inheritFrom = elem as RichTextParagraph;
			if (inheritFrom != null)
				InheritParagraphProperties(inheritFrom, this);
			base.InheritFrom(elem);
		}

		/// <summary>
		/// Initializes a new instance of <see cref="RichTextParagraph"/> as a clone of an existing instance.
		/// </summary>
		/// <param name="elem">The existing instance that will be cloned.</param>
		protected RichTextParagraph(RichTextParagraph elem)
			: base(elem)
		{
			InheritParagraphProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextParagraph(this);
		}

		protected override string XmlName
		{
			get { return "Paragraph"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.IsFragmentStart, RichTextSerializer.ToString(IsFragmentStart));
			writer.WriteAttribute(RichTextAttributeName.IsFragmentEnd, RichTextSerializer.ToString(IsFragmentEnd));
			writer.WriteAttribute(RichTextAttributeName.KeepWithNext, RichTextSerializer.ToString(KeepWithNext));
			writer.WriteAttribute(RichTextAttributeName.TextIndent, RichTextSerializer.ToString(TextIndent));
			writer.WriteAttribute(RichTextAttributeName.TabStops, RichTextSerializer.ToString(TabStops));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			IsFragmentStart = RichTextSerializer.ToBoolean(reader.GetAttribute(RichTextAttributeName.IsFragmentStart));
			IsFragmentEnd = RichTextSerializer.ToBoolean(reader.GetAttribute(RichTextAttributeName.IsFragmentEnd));
			KeepWithNext = RichTextSerializer.ToBoolean(reader.GetAttribute(RichTextAttributeName.KeepWithNext));
			TextIndent = RichTextSerializer.ToDouble(reader.GetAttribute(RichTextAttributeName.TextIndent));
			TabStops = cache.GetTabStops(reader.GetAttribute(RichTextAttributeName.TabStops));
		}

		private static void InheritParagraphProperties(RichTextParagraph from, RichTextParagraph to)
		{
			InheritProperty(IsFragmentStartProperty, from, to);
			InheritProperty(IsFragmentEndProperty, from, to);
			InheritProperty(KeepWithNextProperty, from, to);
			InheritProperty(TextIndentProperty, from, to);
			InheritProperty(TabStopsProperty, from, to);
		}

		private static readonly RichTextProperty<bool?, bool> IsFragmentStartProperty = RegisterValueProperty<bool>();
		private static readonly RichTextProperty<bool?, bool> IsFragmentEndProperty = RegisterValueProperty<bool>();
		private static readonly RichTextProperty<bool?, bool> KeepWithNextProperty = RegisterValueProperty<bool>();
		private static readonly RichTextProperty<double?, double> TextIndentProperty = RegisterValueProperty<double>();
		private static readonly RichTextProperty<ReadOnlyCollection<RichTextTabStop>, ReadOnlyCollection<RichTextTabStop>> TabStopsProperty = RegisterReferenceProperty<ReadOnlyCollection<RichTextTabStop>>();
	}
}
