using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextTable : RichTextBorderedBlock
	{
		public RichTextTable()
		{
		}

		public ReadOnlyCollection<RichTextColumn> Columns
		{
			get { return GetValue(ColumnsProperty); }
			set { SetValue(ColumnsProperty, value); }
		}

		public sealed override bool IsStart
		{
			get { return true; }
		}

		public sealed override bool Accept(IRichTextVisitor visitor)
		{
			return visitor.Visit(this);
		}

		public override void InheritFrom(RichTextElement elem)
		{
			var elemOfThisType = elem as RichTextTable;
			if (elemOfThisType != null)
				InheritTableProperties(elemOfThisType, this);

			base.InheritFrom(elem);
		}

		protected RichTextTable(RichTextTable elem)
			: base(elem)
		{
			InheritTableProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextTable(this);
		}

		protected override string XmlName
		{
			get { return "Table"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.Columns, RichTextSerializer.ToString(Columns));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			Columns = RichTextSerializer.ToColumns(reader.GetAttribute(RichTextAttributeName.Columns));
		}

		private static void InheritTableProperties(RichTextTable from, RichTextTable to)
		{
			RichTextPropertyElement.InheritProperty(ColumnsProperty, from, to);
		}

		private static readonly RichTextProperty<ReadOnlyCollection<RichTextColumn>, ReadOnlyCollection<RichTextColumn>>
			ColumnsProperty = RichTextPropertyElement.RegisterReferenceProperty<ReadOnlyCollection<RichTextColumn>>();
	}
}
