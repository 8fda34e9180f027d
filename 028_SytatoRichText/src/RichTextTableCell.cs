using System.CodeDom.Compiler;
using System.Linq;
using Sytato.Utility;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextTableCell : RichTextBorderedBlock
	{
		public RichTextTableCell()
		{
		}

		public int? ColumnSpan
		{
			get { return GetValue(ColumnSpanProperty); }
			set { SetValue(ColumnSpanProperty, value); }
		}

		public int? RowSpan
		{
			get { return GetValue(RowSpanProperty); }
			set { SetValue(RowSpanProperty, value); }
		}

		public RichTextCellFlowDirection? CellFlowDirection
		{
			get { return GetValue(CellFlowDirectionProperty); }
			set { SetValue(CellFlowDirectionProperty, value); }
		}

		public RichTextVerticalAlignment? VerticalAlignment
		{
			get { return GetValue(VerticalAlignmentProperty); }
			set { SetValue(VerticalAlignmentProperty, value); }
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
			var elemOfThisType = elem as RichTextTableCell;
			if (elemOfThisType != null)
				InheritTableCellProperties(elemOfThisType, this);

			base.InheritFrom(elem);
		}

		protected RichTextTableCell(RichTextTableCell elem)
			: base(elem)
		{
			InheritTableCellProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextTableCell(this);
		}

		protected override string XmlName
		{
			get { return "TableCell"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.ColumnSpan, RichTextSerializer.ToString(ColumnSpan));
			writer.WriteAttribute(RichTextAttributeName.RowSpan, RichTextSerializer.ToString(RowSpan));
			writer.WriteAttribute(RichTextAttributeName.CellFlowDirection, RichTextSerializer.ToString(CellFlowDirection));
			writer.WriteAttribute(RichTextAttributeName.VerticalAlignment, RichTextSerializer.ToString(VerticalAlignment));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			ColumnSpan = RichTextSerializer.ToInt32(reader.GetAttribute(RichTextAttributeName.ColumnSpan));
			RowSpan = RichTextSerializer.ToInt32(reader.GetAttribute(RichTextAttributeName.RowSpan));
			CellFlowDirection = RichTextSerializer.ToCellFlowDirection(reader.GetAttribute(RichTextAttributeName.CellFlowDirection));
			VerticalAlignment = RichTextSerializer.ToVerticalAlignment(reader.GetAttribute(RichTextAttributeName.VerticalAlignment));
		}

		private static void InheritTableCellProperties(RichTextTableCell from, RichTextTableCell to)
		{
			RichTextPropertyElement.InheritProperty(ColumnSpanProperty, from, to);
			RichTextPropertyElement.InheritProperty(RowSpanProperty, from, to);
			RichTextPropertyElement.InheritProperty(CellFlowDirectionProperty, from, to);
			RichTextPropertyElement.InheritProperty(VerticalAlignmentProperty, from, to);
		}

		private static readonly RichTextProperty<int?, int>
			ColumnSpanProperty = RichTextPropertyElement.RegisterValueProperty<int>();

		private static readonly RichTextProperty<int?, int>
			RowSpanProperty = RichTextPropertyElement.RegisterValueProperty<int>();

		private static readonly RichTextProperty<RichTextCellFlowDirection?, RichTextCellFlowDirection>
			CellFlowDirectionProperty = RichTextPropertyElement.RegisterValueProperty<RichTextCellFlowDirection>();

		private static readonly RichTextProperty<RichTextVerticalAlignment?, RichTextVerticalAlignment>
			VerticalAlignmentProperty = RichTextPropertyElement.RegisterValueProperty<RichTextVerticalAlignment>();
	}
}
