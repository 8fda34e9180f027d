using System.CodeDom.Compiler;
using System.Linq;
using Sytato.Utility;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextTableRow : RichTextContent
	{
		public RichTextTableRow()
		{
		}

		public bool? KeepRowsTogether
		{
			get { return GetValue(KeepRowsTogetherProperty); }
			set { SetValue(KeepRowsTogetherProperty, value); }
		}

		public sealed override bool IsStart
		{
			get { return true; }
		}

		public sealed override bool IsInline
		{
			get { return false; }
		}

		public sealed override bool Accept(IRichTextVisitor visitor)
		{
			return visitor.Visit(this);
		}

		public override void InheritFrom(RichTextElement elem)
		{
			var elemOfThisType = elem as RichTextTableRow;
			if (elemOfThisType != null)
				InheritTableRowProperties(elemOfThisType, this);

			base.InheritFrom(elem);
		}

		protected RichTextTableRow(RichTextTableRow elem)
			: base(elem)
		{
			InheritTableRowProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextTableRow(this);
		}

		protected override string XmlName
		{
			get { return "TableRow"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.KeepRowsTogether, RichTextSerializer.ToString(KeepRowsTogether));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			KeepRowsTogether = RichTextSerializer.ToBoolean(reader.GetAttribute(RichTextAttributeName.KeepRowsTogether));
		}

		private static void InheritTableRowProperties(RichTextTableRow from, RichTextTableRow to)
		{
			RichTextPropertyElement.InheritProperty(KeepRowsTogetherProperty, from, to);
		}

		private static readonly RichTextProperty<bool?, bool>
			KeepRowsTogetherProperty = RichTextPropertyElement.RegisterValueProperty<bool>();
	}
}
