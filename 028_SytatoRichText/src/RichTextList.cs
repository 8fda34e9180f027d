using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextList : RichTextBorderedBlock
	{
		public RichTextList()
		{
		}

		/// <summary>
		/// Indicates the kind of list, such as an ordered or a bulleted list.
		/// </summary>
		public RichTextListKind? Kind
		{
			get { return GetValue(KindProperty); }
			set { SetValue(KindProperty, value); }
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

		public RichTextList Clone()
		{
			return (RichTextList) CloneCore();
		}

		/// <summary>
		/// Inherits each property value that hasn't already been set.
		/// </summary>
		/// <param name="elem">The element from which this element should inherit.</param>
		public override void InheritFrom(RichTextElement elem)
		{
			RichTextList inheritFrom = elem as RichTextList;
			if (inheritFrom != null)
				InheritListProperties(inheritFrom, this);
			base.InheritFrom(elem);
		}

		/// <summary>
		/// Initializes a new instance of <see cref="RichTextList"/> as a clone of an existing instance.
		/// </summary>
		/// <param name="elem">The existing instance that will be cloned.</param>
		protected RichTextList(RichTextList elem)
			: base(elem)
		{
			InheritListProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextList(this);
		}

		protected override string XmlName
		{
			get { return "List"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.Kind, RichTextSerializer.ToString(Kind));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			Kind = RichTextSerializer.ToListKind(reader.GetAttribute(RichTextAttributeName.Kind));
		}

		private static void InheritListProperties(RichTextList from, RichTextList to)
		{
			InheritProperty(KindProperty, from, to);
		}

		private static readonly RichTextProperty<RichTextListKind?, RichTextListKind> KindProperty = RegisterValueProperty<RichTextListKind>();
	}
}
